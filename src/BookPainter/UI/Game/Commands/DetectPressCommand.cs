/*
 * Turns pointer presses on the paint area into paint strokes, one per active touch. OnStart
 * expects args[0] to be the GameSceneController and args[1] the PaintedPicturesChecker, and adds a
 * TouchController to the same GameObject. On pointer down, each current touch gets its own
 * GamePaintBehaviour bound to the image under it and to every image sharing that image's group. On
 * pointer up, every live behaviour is released and all its images are passed to the checker for
 * progress scoring.
 */
using System.Collections.Generic;
using BookPainter.UI.Components;
using BookPainter.UI.Game.Components;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BookPainter.UI.Game.Commands
{
    public sealed class DetectPressCommand : StateCommand, IPointerDownHandler, IPointerUpHandler
    {
        #region Properties
        private TouchController _touchController;

        private GameSceneController _controller;
        private PaintedPicturesChecker _fillChecker;

        /// <summary>
        /// Live stroke behaviours, one per touch, created in StartDrawing and removed in
        /// StopDrawing.
        /// </summary>
        private List<GamePaintBehaviour> _paintBehaviours = new List<GamePaintBehaviour>();
        #endregion

        #region MainMetods

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _controller = args[ 0 ] as GameSceneController;
            _fillChecker = args[ 1 ] as PaintedPicturesChecker;

            _touchController = gameObject.AddComponent<TouchController>();
        }

        /// <summary>
        /// Hit-tests the scene images in list order and returns the first one whose local pixel
        /// under the point is fully opaque. If none matches, the last image in the list is
        /// returned, so the list must not be empty or the Count - 1 index fails.
        /// </summary>
        private GameImageController GetClickedImage(Vector3 position)
        {
            var x = ( int ) position.x;
            var y = ( int ) position.y;
            foreach(var imageController in _controller.Model.ImageControllers)
            {
                var pos = imageController.GetImagePosition(position);
                // Points outside the image's texture bounds are skipped before GetPixel is called.
                if (pos.x < 0 || pos.y < 0 || pos.x > imageController.TexWidth || pos.y > imageController.TexHeight)
                    continue;
                x = (int)pos.x;
                y = (int)pos.y;
                var pixel = imageController.GetPixel(x, y);
                // Only alpha of exactly 1 counts as a hit, so semi-transparent edge pixels pass
                // the press through to later images.
                if (System.Math.Abs(pixel.a - 1) < Mathf.Epsilon)
                {
                    return imageController;
                }
            }
            return _controller.Model.ImageControllers[_controller.Model.ImageControllers.Count - 1];
        }
        #endregion

        public void OnPointerDown(PointerEventData eventData)
        {
            StartDrawing();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            StopDrawing();
        }
        
        #region DrawLogic

        private void StartDrawing()
        {
            if (!IsRunning)
            {
                ProfilerUtils.Log("!IsRunning. Return");
                return;
            }
            // The touch IDs are copied first, so the loop below runs over a fixed set while
            // components are being added.
            var touchIdList = new List<int>();
            foreach (var t in _touchController.TouchesID)
            {
                touchIdList.Add(t);
            }

            foreach (var t in touchIdList)
            {
                var pos = ( Vector3 ) _touchController.GetTouchById(t).position;
                var currentImageController = GetClickedImage(pos);
                var paintBehaviour = gameObject.AddComponent<GamePaintBehaviour>();
                paintBehaviour.TouchId = t;
                paintBehaviour.Tool = _controller.CurrentDrawController; 
                paintBehaviour.TouchController = _touchController;
                // The touched image goes in first, and then the other images in the same group
                // follow, so one stroke can paint across a whole group.
                paintBehaviour.Images.Add(currentImageController);
                paintBehaviour.GroupIndex = currentImageController.Model.GroupIndex;
                foreach (var imageContr in _controller.Model.ImageControllers)
                {
                    if (imageContr != currentImageController && imageContr.Model.GroupIndex == currentImageController.Model.GroupIndex)
                    {
                        paintBehaviour.Images.Add(imageContr);
                    }
                }
                _paintBehaviours.Add(paintBehaviour);
            }
        }

        /// <summary>
        /// Ends every live stroke, not only the touch that was lifted. Each behaviour's images are
        /// scored, its touch is released, and the stroke counter goes up by one per behaviour.
        /// </summary>
        private void StopDrawing()
        {
            if (!IsRunning)
            {
                return;
            }
            for(int i=0;i< _paintBehaviours.Count; i++)
            {
                foreach(var imageContr in _paintBehaviours[ i ].Images)
                    _fillChecker.CheckImage(imageContr);
                _paintBehaviours[ i ].ReleaseTouch();
                // Removing at i and then stepping i back keeps the loop on index 0 until the list
                // is empty.
                _paintBehaviours.RemoveAt(i);
                i--;
                AppModel.Instance.ChangeStrokesNum(1);
            }
        }
        #endregion
    }
}
