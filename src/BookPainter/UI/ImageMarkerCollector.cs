/*
 * Scans every pixel of a texture once, in the row-by-row order that GetPixels returns, and keeps
 * each strongly opaque, coloured pixel as a marker with its coordinates and colour.
 */
using System.Collections.Generic;
using BookPainter.Domain.Configs;
using UnityEngine;

namespace BookPainter.UI
{
    public static class ImageMarkerCollector
    {
        private const float OPAQUE = 0.9f;
        private const float MIN_SATURATION = 0.1f;

        /// <summary>Collects the coloured marker pixels of a marked texture: opaque pixels that are not black, white or grey line art.</summary>
        public static ImageInfo CollectMarkers(Texture2D tex)
        {
            List<ImageMarker> markers = new List<ImageMarker>();
            Color[] pixels = tex.GetPixels();
            for (int i = 0; i < pixels.Length; i++)
            {
                Color c = pixels[i];
                // Colour is judged by the spread between the largest and smallest channel. Grey,
                // black and white have a spread of 0, so (0.5, 0.5, 0.5) is skipped, while (0.8,
                // 0.2, 0.2) has a spread of 0.6 and is kept.
                float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
                float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
                if (c.a >= OPAQUE && max - min > MIN_SATURATION)
                {
                    // With a width of 100, i = 250 gives X 50 and Y 2.
                    markers.Add(new ImageMarker { X = i % tex.width, Y = i / tex.width, Col = c });
                }
            }
            return new ImageInfo { ImageName = tex.name, Markers = markers.ToArray() };
        }
    }
}
