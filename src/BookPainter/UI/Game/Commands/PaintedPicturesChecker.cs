/*
 * Tracks how much of the picture has been painted and raises one-time progress events. The
 * constructor records each image's opaque pixel count, and also keeps a separate tally for images
 * used in the animation. Every call to CheckImage replaces that image's last painted count,
 * re-sums the totals, and fires PicturePainted, ImagePainted, AnimationMilestonePassed or
 * AnimationFinished when a threshold is first crossed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BookPainter.UI.Components;

namespace BookPainter.UI.Game.Commands
{
    public sealed class PaintedPicturesChecker
    {
        #region Constsants

        /// <summary>
        /// The share of all opaque pixels, summed over every image, at which PicturePainted fires
        /// (greater than or equal).
        /// </summary>
        public const float PaintingMilestone_1 = 0.5f;

        /// <summary>
        /// The per-image painted share that must be exceeded for ImagePainted.
        /// </summary>
        public const float PaintedAreaPrcn = 0.7f;

        /// <summary>
        /// The share of animation-image pixels that must be exceeded for AnimationMilestonePassed.
        /// </summary>
        public const float AnimationFiledPrcn = 0.7f;

        #endregion

        #region Events

        public event Action PicturePainted;

        public event Action<GameImageController> ImagePainted;

        public event Action<List<GameImageController>> AnimationMilestonePassed;

        public event Action<List<GameImageController>> AnimationFinished;

        #endregion
        /// <summary>
        /// The painted share of the animation images as of the last CheckAnimation run. It stops
        /// updating once the animation has finished.
        /// </summary>
        public float ImageProcessValue { get; private set; }

        #region Fields

        private bool _firstMilestonePassed;

        private Dictionary<GameImageController, int> _totalPixelsPainted;
        private int _totalPixelsCount;

        private Dictionary<GameImageController, int> _pixelsPaintedOnAnimationImage;
        private HashSet<GameImageController> _paintedImages;

        private int _totalPixelsInAnimAtlas;

        private bool _isAnimationFinished;
        private bool _isAnimationFirstMilestonePassed;
        #endregion

        #region Constructors

        /// <summary>
        /// Each image is added with Dictionary.Add, so passing the same image twice throws
        /// ArgumentException.
        /// </summary>
        public PaintedPicturesChecker(List<GameImageController> images)
        {
            _paintedImages = new HashSet<GameImageController>();
            _pixelsPaintedOnAnimationImage = new Dictionary<GameImageController, int>();
            _totalPixelsPainted = new Dictionary<GameImageController, int>();
            foreach (var image in images)
            {
                _totalPixelsPainted.Add(image, 0);
                _totalPixelsCount += image.OpaquePixelsCount;
                if (image.Model.IsUsedForAnimation)
                {
                    _pixelsPaintedOnAnimationImage.Add(image, 0);
                    _totalPixelsInAnimAtlas += image.OpaquePixelsCount;
                }
            }
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Scores one image. Per-image ImagePainted is raised at most once per image, because
        /// _paintedImages is checked again before the event is invoked.
        /// </summary>
        public void CheckImage(GameImageController image)
        {
            CheckTotalPaintedArea(image);
            if (_pixelsPaintedOnAnimationImage.ContainsKey(image))
            {
                CheckAnimation(image);
            }
            // Already-painted plain images stop here, while animation images fall through to the
            // final check, which the Contains test then blocks.
            if (_paintedImages.Contains(image) && !_pixelsPaintedOnAnimationImage.ContainsKey(image))
            {
                return;
            }
            var paitedPixelsCount = image.PaintedPixelsCount;
            // Float division: an image with 0 opaque and 0 painted pixels gives NaN, which fails
            // the comparison, so it never fires.
            if ((float) paitedPixelsCount / (float) image.OpaquePixelsCount > PaintedAreaPrcn && !_paintedImages.Contains(image))
            {
                ActionUtils.SafeInvoke(ImagePainted, image);
                _paintedImages.Add(image);
            }
        }

        private void CheckAnimation(GameImageController image)
        {
            if (_isAnimationFinished || _pixelsPaintedOnAnimationImage.Count == 0)
            {
                return;
            }
            // The latest absolute count replaces the old one rather than adding to it, so checking
            // the same image again does not double-count.
            _pixelsPaintedOnAnimationImage[ image ] = image.PaintedPixelsCount;

            var countPixelsPainted = 0;
            foreach (var pair in _pixelsPaintedOnAnimationImage)
            {
                countPixelsPainted += pair.Value;
            }

            // Example: an animation atlas of 10000 pixels with 7100 painted gives 0.71, which
            // passes the 0.7 milestone. Going over 9700 gives more than 0.97 and finishes the
            // animation.
            ImageProcessValue = countPixelsPainted / ( float ) _totalPixelsInAnimAtlas;

            if (!_isAnimationFirstMilestonePassed && countPixelsPainted / ( float ) _totalPixelsInAnimAtlas > AnimationFiledPrcn)
            {
                _isAnimationFirstMilestonePassed = true;
                ActionUtils.SafeInvoke(AnimationMilestonePassed, _pixelsPaintedOnAnimationImage.Keys.ToList());
            }

            if(!_isAnimationFinished &&  countPixelsPainted / ( float ) _totalPixelsInAnimAtlas > 0.97f)
            {
                _isAnimationFinished = true;
                ActionUtils.SafeInvoke(AnimationFinished, _pixelsPaintedOnAnimationImage.Keys.ToList());
            }
        }

        /// <summary>
        /// Same replace-and-sum scheme over all images. For example, with opaque counts of 600 and
        /// 400 and painted counts of 300 and 200, the ratio is 500/1000 = 0.5, which raises
        /// PicturePainted once.
        /// </summary>
        private void CheckTotalPaintedArea(GameImageController image)
        {
            _totalPixelsPainted[image] = image.PaintedPixelsCount;
            var countPixelsPainted = 0;
            foreach (var pair in _totalPixelsPainted)
            {
                countPixelsPainted += pair.Value;
            }

            var ratio = countPixelsPainted / ( float ) _totalPixelsCount;
            if (ratio >= PaintingMilestone_1 && !_firstMilestonePassed)
            {
                ActionUtils.SafeInvoke(PicturePainted);
                _firstMilestonePassed = true;
            }
        }

        #endregion
    }
}
