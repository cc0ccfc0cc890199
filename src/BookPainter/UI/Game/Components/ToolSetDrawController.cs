/*
 * Base for tool sets whose buttons appear in two steps. Apear creates and places a first batch at
 * once. A coroutine then adds the remaining tools one frame at a time and places them all again.
 * Subclasses supply CreateTool, and sprite-based sets replace Apear and Load.
 */
using System.Collections;
using System.Collections.Generic;
using BookPainter.Domain.Configs;
using BookPainter.States;
using SyroLio.Ads;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.Game.Components
{
    public abstract class ToolSetDrawController : GameDrawToolController
    {
        protected bool _isApeared;
        protected bool _isApearedLeft;

        public abstract DrawToolView CreateTool();

        protected float loadDelay = .15f;

        /// <summary>
        /// Size of the first batch: 10 when width / height is below 1.5, otherwise 7. Example: 2048
        /// by 1536 gives 1.33 and 10; 1920 by 1080 gives 1.78 and 7.
        /// </summary>
        protected int LOAD_TOOLS_COUNT
        {
            get
            {
                float aspect = (float)Screen.width/Screen.height;

                if (aspect < 1.5f)
                {
                    return 10;
                }

                return 7;
            }
        }

        public virtual void Apear()
        {
            if (_isApeared)
            {
                if (_currentToolIndex < 0) { SelectTool(DrawToolPanelBehaviour.FirstToolIndex); }
                return;
            }

            // ToolColors must hold at least LOAD_TOOLS_COUNT colors.
            for (var i = 0; i < LOAD_TOOLS_COUNT; i++)
            {
                var coloredImageColor = _model.ToolColors[i];                
                var tool = CreateTool();
                tool.ColoredImage.color = coloredImageColor;
                tool.ToolPointerClick += OnDrawTootVievClicked;
                _tools.Add(tool);
            }

            PlaceTools(true);
            _isApeared = true;
            LoadLeftTools();
        }

        public void LoadLeftTools()
        {
            // Load sets _isApearedLeft at its start, so the coroutine starts only once.
            if (!_isApearedLeft)
            {
                StartCoroutine(Load());
            }
        }

        protected virtual IEnumerator Load()
        {
            _isApearedLeft = true;

            // Waits loadDelay, 0.15 seconds unless a subclass changes it, before adding tools.
            yield return new WaitForSeconds(loadDelay);
            
            ProfilerUtils.Log("LoadLeftTools - " + _model.ToolColors.Length, 1);

            for (var i = LOAD_TOOLS_COUNT; i < _model.ToolColors.Length; i++)
            {
                var toolColor = _model.ToolColors[i];
                var tool = CreateTool();

                tool.ColoredImage.color = toolColor;
                tool.ToolPointerClick += OnDrawTootVievClicked;
                _tools.Add(tool);
                yield return new WaitForEndOfFrame();
            }

            PlaceTools(false);
        }
    }
}
