/*
 * Plays every Animation under the item after a delay, waits for the longest clip, then raises
 * AnimationFinished with the item. PlayAnimations first stops running coroutines, so only one Play
 * coroutine runs per item, and Stop cancels it without raising the event. SetAtlas works
 * separately from playback. It walks all child Images and SpriteRenderers, skips any under the
 * lock or play button, and builds each new sprite from the old sprite's rect scaled to the atlas
 * size.
 */
using System;
using System.Collections;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI
{
    /// <summary>
    /// An animated map or menu item: plays its animations once after a delay and reports the end;
    /// its sprites can be switched to a painted atlas of the same layout.
    /// </summary>
    public class ItemAnimationController : MGComponent
    {
        public GameObject LockButton;
        public GameObject PlayButton;

        [SerializeField]
        private float _defaultDuration = 2f;

        public event Action<ItemAnimationController> AnimationFinished;

        #region Atlas
        /// <summary>Points every sprite of the item's parts (not its buttons) at the same rect of the given atlas.</summary>
        public void SetAtlas(Texture2D atlas)
        {
            if (atlas == null)
            {
                return;
            }
            foreach (var image in GetComponentsInChildren<Image>())
            {
                if (IsPart(image.transform))
                {
                    image.sprite = FromAtlas(image.sprite, atlas);
                }
            }
            foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
            {
                if (IsPart(spriteRenderer.transform))
                {
                    spriteRenderer.sprite = FromAtlas(spriteRenderer.sprite, atlas);
                }
            }
        }

        private bool IsPart(Transform part)
        {
            // Walks up from the part to the item's own transform. A part under either button, or
            // the button itself, is excluded.
            for (var t = part; t != null && t != transform; t = t.parent)
            {
                if ((LockButton != null && t == LockButton.transform) || (PlayButton != null && t == PlayButton.transform))
                {
                    return false;
                }
            }
            return true;
        }

        private static Sprite FromAtlas(Sprite sprite, Texture2D atlas)
        {
            // This default is used when the old sprite or its texture is missing: the whole atlas
            // with a centred pivot.
            var rect = new Rect(0, 0, atlas.width, atlas.height);
            var pivot = new Vector2(0.5f, 0.5f);
            if (sprite != null && sprite.texture != null)
            {
                // The pivot is turned into a fraction of the sprite's rect, because Sprite.pivot
                // is in pixels but Sprite.Create takes a normalized pivot.
                pivot = new Vector2(sprite.pivot.x / sprite.rect.width, sprite.pivot.y / sprite.rect.height);
                // The rect is scaled by the ratio of atlas size to source texture size. For
                // example, a 100x50 rect at (200, 0) in a 1024x1024 texture becomes 200x100 at
                // (400, 0) in a 2048x2048 atlas.
                var kx = (float)atlas.width / sprite.texture.width;
                var ky = (float)atlas.height / sprite.texture.height;
                var scaled = new Rect(sprite.rect.x * kx, sprite.rect.y * ky, sprite.rect.width * kx, sprite.rect.height * ky);
                // A scaled rect that would run past the atlas falls back to the whole atlas,
                // because Sprite.Create does not accept a rect outside its texture.
                if (scaled.xMax <= atlas.width && scaled.yMax <= atlas.height)
                {
                    rect = scaled;
                }
            }
            return Sprite.Create(atlas, rect, pivot);
        }
        #endregion

        #region Playing
        public void PlayAnimations(float delay)
        {
            Stop();
            StartCoroutine(Play(delay));
        }

        public void Stop()
        {
            StopAllCoroutines();
        }

        private IEnumerator Play(float delay)
        {
            yield return new WaitForSeconds(delay);
            var animations = GetComponentsInChildren<Animation>();
            // With no Animation components the item still waits _defaultDuration before it
            // finishes. Otherwise it waits for the longest clip, counting a missing clip as
            // _defaultDuration; clips of 1.5 s and 3 s give a 3 s wait.
            var duration = animations.Length == 0 ? _defaultDuration : 0f;
            foreach (var animation in animations)
            {
                animation.Play();
                duration = Mathf.Max(duration, animation.clip != null ? animation.clip.length : _defaultDuration);
            }
            yield return new WaitForSeconds(duration);
            // This is reached only if Stop was not called during either wait.
            ActionUtils.SafeInvoke(AnimationFinished, this);
        }
        #endregion
    }
}
