/*
 * Plays visual and sound feedback for the progress events of a PaintedPicturesChecker. OnStart
 * expects the checker in args[0] and the GameSceneView in args[1], subscribes to all four events,
 * and OnReleaseResources removes the same four handlers. Completed images get particles sized by
 * texture area, animation milestones get a star burst, a finished animation gets staggered
 * effects, and reaching half the picture starts a repeating pulse on the OK button.
 */
using System.Collections.Generic;
using BookPainter.UI.Components;
using BookPainter.UI.Managers;
using DG.Tweening;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.Game.Commands
{
    public class PlayEffectsCommand : StateCommand
    {
        private PaintedPicturesChecker _pictureChecker;

        private GameSceneView _sceneViev;
        #region MainMetods

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _pictureChecker = args[ 0 ] as PaintedPicturesChecker;
            _sceneViev = args[ 1 ] as GameSceneView;

            _pictureChecker.ImagePainted += PlayPaintedParticles;
            _pictureChecker.AnimationMilestonePassed += PlayRainOfStars;
            _pictureChecker.PicturePainted += OnPicturePainted;
            _pictureChecker.AnimationFinished += PlayAnimationFinishedEffect;
        }

        protected override void OnReleaseResources()
        {
            _pictureChecker.ImagePainted -= PlayPaintedParticles;
            _pictureChecker.AnimationMilestonePassed -= PlayRainOfStars;
            _pictureChecker.PicturePainted -= OnPicturePainted;
            _pictureChecker.AnimationFinished -= PlayAnimationFinishedEffect;
        }
        #endregion

        private void OnPicturePainted()
        {
            // Schedules OnScheduledUpdate at a 5-second interval, which drives the OK button
            // pulse.
            ScheduleUpdate(5f ,true);
        }
        
        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Scales the OK button up to 1.3 over 0.4 s, then back to 1 over another 0.4 s.
            _sceneViev.OkButton.transform.DOScale(1.3f, 0.4f).OnComplete(() => { _sceneViev.OkButton.transform.DOScale(1f, 0.4f); });
        }
        /// <summary>
        /// Picks the effect prefab by texture area. For example, 100x100 = 10000 is under 16384, so
        /// it is small; 200x200 = 40000 is under 65536, so it is medium; anything from 65536 up is
        /// large.
        /// </summary>
        private void PlayPaintedParticles(GameImageController image)
        {
            GameObject effect;

            if (image.TexWidth * image.TexHeight < 16384)
            {
                effect = Instantiate(_sceneViev.PaintingPieceFinishedEffectSmall);
            }
            else if (image.TexWidth * image.TexHeight < 65536)
            {
                effect = Instantiate(_sceneViev.PaintingPieceFinishedEffectMedium);
            }
            else
            {
                effect = Instantiate(_sceneViev.PaintingPieceFinishedEffectLarge);
            }

            var pos = image.transform.position;

            // The effect is offset from the image's transform position by half the texture size,
            // scaled by the canvas scale so it is expressed in world units.
            pos.x += image.TexWidth / 2 * _sceneViev.Canvas.transform.localScale.x;
            pos.y += image.TexHeight / 2 * _sceneViev.Canvas.transform.localScale.y;
            effect.transform.position = pos;
            // Each effect instance is destroyed 3 seconds after it spawns.
            Destroy(effect, 3f);
        }

        private void PlayAnimationFinishedEffect(List<GameImageController> imagesForAnimation)
        {
            StartCoroutine(AnimFinishedCoroutine(imagesForAnimation));
            FMODWrapper.Instance.PlaySound("event:/SFX/sfx_map_fantasy");
        }

        /// <summary>
        /// Spawns one finish effect per animation image, each after a random pause of 0 to 0.1 s,
        /// so they appear staggered rather than all at once.
        /// </summary>
        private IEnumerator<WaitForSeconds> AnimFinishedCoroutine(List<GameImageController> imagesForAnimation)
        {
            foreach (var item in imagesForAnimation)
            {
                var effect = Instantiate(_sceneViev.AnimationFinishedEffect);

                var pos = item.transform.position;

                pos.x += item.TexWidth / 2 * _sceneViev.Canvas.transform.localScale.x;
                pos.y += item.TexHeight / 2 * _sceneViev.Canvas.transform.localScale.y;
                effect.transform.position = pos;
                Destroy(effect, 3f);

                yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.1f));
            }
        }

        /// <summary>
        /// Unlike AnimFinishedCoroutine, spawns every milestone effect in the same frame, then
        /// plays a single sound.
        /// </summary>
        private void PlayRainOfStars(List<GameImageController> imagesForAnimation)
        {
            foreach (var item in imagesForAnimation)
            {
                var effect = Instantiate(_sceneViev.AnimationMilestonePassedEffect);

                var pos = item.transform.position;

                pos.x += item.TexWidth / 2 * _sceneViev.Canvas.transform.localScale.x;
                pos.y += item.TexHeight / 2 * _sceneViev.Canvas.transform.localScale.y;

                effect.transform.position = pos;
                Destroy(effect, 3f);
            }
            FMODWrapper.Instance.PlaySound("event:/SFX/sfx_map_fantasy");
        }
    }
}
