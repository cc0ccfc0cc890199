/*
 * Manages one group of theme images that are painted together with a single draw tool. When a
 * model is applied, it names the game object after the group and adds either a solid-colour tool
 * or a pattern tool, set up from the group's brush settings. Pattern textures are loaded on first
 * use and unloaded in ReleasePatternTextures. StartDrawing adds one ThemeScenePaintBehaviour per
 * current touch id, and each one paints into every image in _groupImages. A behaviour leaves
 * _paintBehaviours when its touch disappears or when StopDrawing releases them all. Images and
 * SceneController must be set before StartDrawing runs, and the model must be applied before
 * DrawToolIndex is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.Domain.Constants;
using BookPainter.Managers;
using BookPainter.States;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.Domain;
using BookPainter.UI.ColoringScene.Domain.ImageModel;
using BookPainter.UI.Game.Behaviours;
using BookPainter.UI.Game.Components;
using BookPainter.UI.Game.Components.UI;
using BookPainter.UI.Game.Domain;
using BookPainter.UI.Game.Domain.Notification;
using BookPainter.UI.Game.LevelEditing.Components;
using BookPainter.UI.Game.Popups;
using BookPainter.UI.Game.Sequences.LevelStatesAnimations;
using BookPainter.UI.Game.Sequences.ToolAnimations;
using BookPainter.UI.Interfaces;
using BookPainter.UI.Managers;
using BookPainter.UI.MenuScene.Behaviours;
using BookPainter.UI.MenuScene.Components;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.Domain;

using SyroLio.Core;
using SyroLio.Domain;
using SyroLio.Domain.Interfaces;
using SyroLio.Tools;
using SyroLio.UI;

using UnityEngine;

namespace BookPainter.UI.ThemeScene.Behaviours
{
	[Serializable]
	public sealed class ThemeGroupController : MGComponentWithModel<ThemeGroupModel>
	{
		private ThemeDrawToolController _drawTool;		
		private List<ThemeScenePaintBehaviour> _paintBehaviours = new List<ThemeScenePaintBehaviour>();
		private List<Texture2D> _patternTextures = new List<Texture2D>();

		public ThemeGroupController()
		{
			_groupImages = new List<ThemeImageController>();
		}

        public List<ThemeImageController> GroupImages
        {
			get 
			{ 
				return _groupImages; 
			}
        }

		private List<ThemeImageController> _groupImages = new List<ThemeImageController>();
		/// <summary>
		/// Reads and writes the tool created in OnApplyModel, so it only works after a non-null
		/// model has been applied.
		/// </summary>
		public int DrawToolIndex
		{
			get
			{
				return _drawTool.ToolIndex;
			}

			set
			{
				_drawTool.ToolIndex = value;
			}
		}

		public List<Texture2D> Patterns
		{
			get
			{
				// Loads only while the list is empty, so a later access after
				// ReleasePatternTextures loads the patterns again; a solid-colour group always
				// gets the empty list.
				if (Model.Info.BrushStyle != BrushStyle.SolidColor && _patternTextures.Count == 0)
				{
					foreach (string pattern in Model.Info.BrushPatterns)
					{
						// Each pattern name is loaded from the ThemePatterns/ resource folder, in
						// the order given in BrushPatterns.
						_patternTextures.Add(SaveTexturesCommand.LoadTextureFromResources("ThemePatterns/",pattern));
					}
				}

				return _patternTextures;
			}
		}	
	
		public ThemeSceneController SceneController
		{
			private get;
			set;
		}

		public void AddImageController(ThemeImageController item)
		{
			_groupImages.Add(item);
		}

		protected override void OnStart()
		{
			base.OnStart();		
		}

		protected override void OnReleaseResources()
		{
			ReleasePatternTextures();
		}

		protected override void OnApplyModel(ThemeGroupModel model)
		{
			base.OnApplyModel(model);

			// A null model stops here with no draw tool created, so DrawToolIndex and StartDrawing
			// cannot work for this group.
			if(model == null)
				return;

			gameObject.name = model.Info.GroupName;
			
			if (model.Info.BrushStyle == BrushStyle.SolidColor)
			{			
				_drawTool = gameObject.AddComponent<SolidColorToolController>();
				_drawTool.Init(Model.Info.BrushColors, Model.Info.MinBrushRadius, Model.Info.MaxBrushRadius);
			}
			else
			{
				_drawTool = gameObject.AddComponent<PatternDrawToolController>();
				// Reading Patterns here triggers the lazy load, so the pattern tool receives the
				// loaded textures.
				_drawTool.Init(Patterns, Model.Info.MinBrushRadius, Model.Info.MaxBrushRadius);
			}
			
			_drawTool.Calculate();
		}

		public void StartDrawing(TouchController touchController, int touchId)
		{
			if (Model.Info.BrushStyle != BrushStyle.SolidColor)
			{
				// Offsets are worked out again on every stroke start, so they follow any image
				// moves since the last stroke.
				ResolveTileConflict();
			}

			MonoSingleton<FMODWrapper>.Instance.PlaySound(Model.Info.Sound);

			// Copies the current touch ids before any component is added. For example, two fingers
			// down give two paint behaviours, and both draw into every group image.
			List<int> uniqIds = new List<int>();
			foreach (int id in touchController.TouchesID)
			{
				uniqIds.Add(id);
			}

			ProfilerUtils.Log("uniqId - " + uniqIds.Count, 0);

			foreach (int uniqId in uniqIds)
			{
				var behaviour = gameObject.AddComponent<ThemeScenePaintBehaviour>();

				foreach (var image in _groupImages)
				{
					behaviour.Images.Add(image);
				}

				behaviour.TouchId = uniqId;
				behaviour.TouchController = touchController;
				// Every behaviour receives the border holder's current local x when it is created;
				// later moves of the holder are not picked up.
				behaviour.XShift = SceneController.View.BorderHolderRect.transform.localPosition.x;
                behaviour.Tool = _drawTool;
				// This handler removes itself again in OnActiveTouchDisapear.
				behaviour.ActiveTouchDisapear += OnActiveTouchDisapear;
				_paintBehaviours.Add(behaviour);
			}
		}

		private void OnActiveTouchDisapear(ThemeScenePaintBehaviour paintBehaviour)
		{
			// Unsubscribes before releasing, so this behaviour cannot call back into the group a
			// second time.
			paintBehaviour.ActiveTouchDisapear -= OnActiveTouchDisapear;
			paintBehaviour.ReleaseTouch();
			_paintBehaviours.Remove(paintBehaviour);
		}

		public void StopDrawing()
		{
			MonoSingleton<FMODWrapper>.Instance.PlaySound(Model.Info.Sound);

			if (_paintBehaviours == null)
			{
				return;
			}
				
			foreach (var behaviour in _paintBehaviours)
			{
				// Releases only the behaviours still in the list; those already removed after
				// losing their touch are not touched again.
				behaviour.ReleaseTouch();
			}

			ProfilerUtils.Log("_paintBehaviours - " + _paintBehaviours.Count);
			_paintBehaviours.Clear();
		}

		public void ReleasePatternTextures()
		{
			foreach (var patternTexture in _patternTextures)
			{
				// Unloads each loaded texture and then empties the list, so the next read of
				// Patterns loads fresh copies.
				Resources.UnloadAsset(patternTexture);
			}

			_patternTextures.Clear();
		}

		protected override void OnModelChanged(ThemeGroupModel model)
		{
		}

		/// <summary>
		/// Sets each image's integer draw offset relative to the group's lowest and leftmost image
		/// positions. For example, images at y 100, 40 and 250 give y offsets 60, 0 and 210;
		/// fractions are cut off, so 60.7 becomes 60.
		/// </summary>
		private void ResolveTileConflict()
		{
			float groupMinYPos = FindMinYPos();
			float groupMinX = FindMinX();

			for (int i = 0; i < _groupImages.Count; i++)
			{
				float currentYPos = _groupImages[i].Image.transform.localPosition.y;
				float shiftOffset = currentYPos - groupMinYPos;
				_groupImages[i].DrawPositionOffset.y = (int)shiftOffset;
			}

			for (int j = 0; j < _groupImages.Count; j++)
			{
				float currentXPos = _groupImages[j].Image.transform.localPosition.x;

				if (_groupImages[j].transform.localPosition.x == groupMinX)
				{
					_groupImages[j].DrawPositionOffset.x = 0;
				}
				else
				{
					// Distance from the group's smallest x. With a minimum of -30 and an image at
					// 70, the offset is 100.
					float shiftOffset = Mathf.Abs(groupMinX - currentXPos);
                    _groupImages[j].DrawPositionOffset.x = (int)shiftOffset;
				}
			}
		}

		private float FindMinX()
		{
			// An empty group returns 0, and the same holds in FindMinYPos.
			if (_groupImages.Count == 0)
				return 0;

			float minX = _groupImages[0].Image.transform.localPosition.x;
			
			for (int i = 1; i < _groupImages.Count; i++)
			{
				if (_groupImages[i].Image.transform.localPosition.x < minX)
				{
					minX = _groupImages[i].Image.transform.localPosition.x;
				}
			}

			return minX;
		}

		private float FindMinYPos()
		{
			if (_groupImages.Count == 0)
				return 0;

			float groupMinYPos = _groupImages[0].Image.transform.localPosition.y;

			for (int i = 1; i < _groupImages.Count; i++)
			{				
				if (_groupImages[i].Image.transform.localPosition.y < groupMinYPos)
				{
					groupMinYPos = _groupImages[i].Image.transform.localPosition.y;
				}
			}

			return groupMinYPos;
		}
	}
}
