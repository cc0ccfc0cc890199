/*
 * Runs the theme map's item animations as an endless loop. Each finished item starts the next one
 * in the view's MenuItems order, wrapping to the first, after a random pause of 2 to 4.5 s. Only
 * one item is subscribed at a time (_active); every new start unsubscribes and stops the previous
 * one, and releasing the command stops it too. The controller comes from args[0] at start.
 */
using System.Collections.Generic;
using System.Linq;
using BookPainter.UI.ThemeScene.Components;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.Commands
{
    /// <summary>Plays the map items' animations one after another, each after a short random pause.</summary>
    public sealed class AnimationSequenceControllCommand : StateCommand
    {
        private const float MinDelay = 2f;
        private const float MaxDelay = 4.5f;

        private ThemeSceneController _controller;
        private ItemAnimationController _active;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _controller = args[0] as ThemeSceneController;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            StopActive();
        }

        #region Public Interface
        public void PlayDefault()
        {
            PlayAt(0, Random.Range(MinDelay, MaxDelay));
        }

        /// <summary>Plays the item with that attached animation now, then continues with the next ones.</summary>
        public void Play(string animName)
        {
            // An unknown name gives index -1, which is clamped to 0, so the sequence then starts
            // from the first item.
            var index = Items().FindIndex(x => x.Model.Info.AttachedAnimation == animName);
            PlayAt(Mathf.Max(0, index), 0f);
        }
        #endregion

        #region Sequence
        private List<ThemeSceneMenuItemController> Items()
        {
            return _controller.View.MenuItems.Where(x => x != null).ToList();
        }

        private void PlayAt(int index, float delay)
        {
            StopActive();
            var items = Items();
            // Once the command has stopped running, or the map has no items, nothing is played.
            // StopActive has already run, so the loop ends here.
            if (!IsRunning || items.Count == 0)
            {
                return;
            }
            // The modulo wraps past the end: with 5 items, finishing index 4 asks for 5 and plays
            // item 0.
            _active = items[index % items.Count].AttachedAnimation;
            _active.AnimationFinished += OnAnimationFinished;
            _active.PlayAnimations(delay);
        }

        private void OnAnimationFinished(ItemAnimationController finished)
        {
            var index = Items().FindIndex(x => x.AttachedAnimation == finished);
            // If the finished item is no longer in the list, FindIndex gives -1 and the loop
            // restarts at item 0.
            PlayAt(index + 1, Random.Range(MinDelay, MaxDelay));
        }

        private void StopActive()
        {
            if (_active != null)
            {
                _active.AnimationFinished -= OnAnimationFinished;
                _active.Stop();
            }
            _active = null;
        }
        #endregion
    }
}
