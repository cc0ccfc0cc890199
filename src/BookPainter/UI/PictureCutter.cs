/*
 * Splits a line-art texture into fill regions and turns each one into a white mask texture. Pixels
 * with alpha of at least 0.9 act as outline, and every 4-connected area of other pixels that
 * touches an outline pixel is flood-filled into an ImageData holding its points and bounding box.
 * Regions are then colored from marker points, merged by color, optionally flagged for animation,
 * grown by a pixel and rasterized. CutTexture handles one scene picture plus an animation atlas.
 * CutThemeTextures handles a row of theme textures, using markers from CollectThemeSceneMarkers
 * whose list lines up index by index with the textures.
 */
using System;
using System.Collections.Generic;
using BookPainter.Domain.Configs;
using BookPainter.UI.Game.Domain;
using BookPainter.UI.ThemeScene.Domain;
using System.Linq;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace BookPainter.UI {
    public static class PictureCutter {
        public const int ENLARGING_GOEFICIENT = 2;

        //нужно вернуть изменные автоматом текстуры и карту анимаций
        public static List<SceneSpriteInfo> CutTexture(Texture2D image, out Texture2D animationAtlas) {
            if (image == null) {
                throw new System.NullReferenceException("Source image is null");
            }
            Vector2 texSize = new Vector2(image.width, image.height);
            
            ImagePoint startPosition;
            List<ImagePoint> border;
            // The map is indexed [x, y]. The border list collects every opaque pixel in row order,
            // and HaveFreeArea rescans it to seed each new region.
            ImagePoint[,] texMap = GenerateImageMap(image, out border);
            List<SceneSpriteInfo> sprites = new List<SceneSpriteInfo>();
            List<ImageData> resultImages = new List<ImageData>(); 
            // Each pass finds an unvisited pixel next to the outline and floods its whole area,
            // which flips those pixels to Filled. The loop ends once no outline pixel has an Empty
            // neighbour, and a picture with no opaque pixels gives no regions.
            while (HaveFreeArea(texMap, border, texSize, out startPosition)) {
                HashSet<ImagePoint> points = new HashSet<ImagePoint>();
                ImageData imgData = new ImageData(startPosition.X, startPosition.Y, startPosition.X, startPosition.Y);
                points.Add(startPosition);
                FillArea(texMap,points, texSize, imgData);
                resultImages.Add(imgData);
            }
            // The order matters: colors must be set before Combine merges regions of equal color.
            // Animation flags are applied afterwards, so a marker in any part flags the whole
            // merged sprite.
            MarkImages(image, resultImages);
            resultImages = Combine(resultImages);
            MarkImagesForAnimation(image, resultImages);
            List<Texture2D> animationSpriteList = new List<Texture2D>();
            foreach (ImageData resultImage in resultImages) {
                
                // CreateTexture mutates resultImage by expanding it and moving StartX/StartY two
                // pixels down-left. The position read on the next line is therefore the mask
                // texture's bottom-left corner in source pixels.
                var sprite = CreateTexture(image.name, resultImage);
                sprites.Add(new SceneSpriteInfo(sprite, new Vector2(resultImage.StartX, resultImage.StartY), resultImage.IsUsedForAnimation));
                if (resultImage.IsUsedForAnimation) {
                    animationSpriteList.Add(sprite);
                }
            }
            animationAtlas = null;
            if (animationSpriteList.Count > 0) {
                // PackTextures resizes this 1x1 texture and packs the animated masks with 1 pixel
                // of padding into at most 2048 pixels on a side; if no region is animated, the out
                // value stays null.
                animationAtlas = new Texture2D(1, 1, TextureFormat.ARGB32, false, false) { name = "animationAtlas_texture_" + UnityEngine.Random.Range(0, 10000) };
                animationAtlas.PackTextures(animationSpriteList.ToArray(), 1, 2048);
            }
            return sprites;
        }

        /// <summary>
        /// Yields one ImageInfo per texture in the same order, so entry i pairs with texture i in
        /// CutThemeTextures.
        /// </summary>
        public static List<ImageInfo> CollectThemeSceneMarkers(List<Texture2D> themeMarkedTextures) {
            List<ImageInfo> markersGroup = new List<ImageInfo>();
            for (int i = 0; i < themeMarkedTextures.Count; i++) {
                markersGroup.Add(ImageMarkerCollector.CollectMarkers(themeMarkedTextures[i]));
            }
            return markersGroup;
        }

        /// <summary>
        /// Runs the same region pipeline as CutTexture for each texture, but coloring comes from
        /// the passed markers instead of config files, and no animation flags or atlas are made.
        /// themeMarkers needs an entry for every texture index.
        /// </summary>
        public static List<ThemeSpriteInfo> CutThemeTextures(IList<Texture2D> textures, List<ImageInfo> themeMarkers, string themeName) {
            List<ThemeSpriteInfo> themeSprites = new List<ThemeSpriteInfo>();
            for (int i = 0; i < textures.Count; i++) {
                if (textures[i] == null) {
                    throw new NullReferenceException("Source image is null");
                }
                Vector2 texSize = new Vector2(textures[i].width, textures[i].height);

                List<ImagePoint> border;
                List<ImageData> resultImages = new List<ImageData>();
                ImagePoint[,] texMap = GenerateImageMap(textures[i], out border);

                ImagePoint startPosition;
                while (HaveFreeArea(texMap, border, texSize, out startPosition)) {
  
                    HashSet<ImagePoint> points = new HashSet<ImagePoint>();
                    ImageData imgData = new ImageData(startPosition.X, startPosition.Y, startPosition.X, startPosition.Y);
                    points.Add(startPosition);
                    FillArea(texMap, points, texSize, imgData);
                    resultImages.Add(imgData);
                }
                // Textures are laid out along x, with texture i shifted by the previous texture's
                // width times i. For example, with widths of 1024 the third texture (i = 2) starts
                // at x = 2048.
                float offsetX = i == 0 ? 0 : textures[i - 1].width * i;
                foreach (ImageData resultImage in resultImages) {
                    // The call is made for its side effect of setting ZoneColor. Regions that no
                    // marker touches keep Color.clear, so Combine does not merge them.
                    GetThemeGroupColor(resultImage, themeMarkers[i]);
                }
                resultImages = Combine(resultImages);
                foreach (ImageData resultImage in resultImages) {
                    themeSprites.Add(new ThemeSpriteInfo(CreateTexture(textures[i].name, resultImage), new Vector2(resultImage.StartX + offsetX, resultImage.StartY), resultImage.ZoneColor));
                }
            }
            return themeSprites;
        }

        #region Take Information from texture

        /// <summary>
        /// Alpha of 0.9 or more counts as outline (Border), and anything more transparent counts as
        /// fillable (Empty). GetPixel is called for every pixel, so the texture has to be readable.
        /// </summary>
        private static ImagePoint[,] GenerateImageMap(Texture2D tex, out List<ImagePoint> border) {
            int width = tex.width;
            int height = tex.height;
            ImagePoint[,] texMap = new ImagePoint[width, height];
            border = new List<ImagePoint>();
            for (int i = 0; i < height; ++i) {
                for (int j = 0; j < width; ++j) {
                    Color color = tex.GetPixel(j, i);
                    if (color.a >= 0.9f) {
                        texMap[j, i] = new ImagePoint(j, i, PointFlags.Border);
                        border.Add(texMap[j, i]);
                    }
                    else {
                        texMap[j, i] = new ImagePoint(j, i, PointFlags.Empty);
                    }
                }
            }
            return texMap;
        }

        /// <summary>
        /// Walks the outline in row order and returns the first Empty 4-neighbour, checking left,
        /// right, below, then above. When it returns false, point is the default (0, 0). Border
        /// entries are struct copies, so neighbour flags are read from texMap.
        /// </summary>
        private static bool HaveFreeArea(ImagePoint[,] texMap, List<ImagePoint> border, Vector2 texSize, out ImagePoint point) {
            point = new ImagePoint();
            foreach (ImagePoint borderPoint in border) {
                if (borderPoint.X - 1 >= 0 && texMap[borderPoint.X - 1, borderPoint.Y].Flag == PointFlags.Empty) {
                    point.X = borderPoint.X - 1;
                    point.Y = borderPoint.Y;
                    return true;
                }
                if (borderPoint.X + 1 < texSize.x && texMap[borderPoint.X + 1, borderPoint.Y].Flag == PointFlags.Empty) {
                    point.X = borderPoint.X + 1;
                    point.Y = borderPoint.Y;
                    return true;
                }
                if (borderPoint.Y - 1 >= 0 && texMap[borderPoint.X, borderPoint.Y - 1].Flag == PointFlags.Empty) {
                    point.X = borderPoint.X;
                    point.Y = borderPoint.Y - 1;
                    return true;
                }
                if (borderPoint.Y + 1 < texSize.y && texMap[borderPoint.X, borderPoint.Y + 1].Flag == PointFlags.Empty) {
                    point.X = borderPoint.X;
                    point.Y = borderPoint.Y + 1;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Breadth-first flood fill done in layers. Each point of the current layer widens the
        /// bounding box, is set to Filled and stored in imageData, and its Empty neighbours form
        /// the next layer. The loop ends when a layer finds no Empty neighbours.
        /// </summary>
        private static void FillArea(ImagePoint[,] texMap, HashSet<ImagePoint> points, Vector2 texSize, ImageData imageData) {
            HashSet<ImagePoint> mates = new HashSet<ImagePoint>();
            do {
                foreach (ImagePoint point in points) {
                    if (point.X < imageData.StartX) {
                        imageData.StartX = point.X;
                    }
                    if (point.X > imageData.EndX) {
                        imageData.EndX = point.X;
                    }
                    if (point.Y < imageData.StartY) {
                        imageData.StartY = point.Y;
                    }
                    if (point.Y > imageData.EndY) {
                        imageData.EndY = point.Y;
                    }
                    // Points are stored after the flag change, but ImagePoint equality ignores
                    // Flag, so lookups by coordinates still match.
                    texMap[point.X, point.Y].Flag = PointFlags.Filled;
                    imageData.Points.Add(texMap[point.X, point.Y]);
                    FindAndAddMates(texMap, mates, texSize, point);
                }
                points = mates;
                mates = new HashSet<ImagePoint>();
            } while (points.Count > 0);
        }

        /// <summary>
        /// Neighbours are flagged Marked as soon as they are queued. This way a pixel reachable
        /// from two points of the same layer is queued only once and never re-entered.
        /// </summary>
        private static void FindAndAddMates(ImagePoint[,] texMap, HashSet<ImagePoint> mates, Vector2 texSize, ImagePoint point) {
            if (point.X > 0 && texMap[point.X - 1, point.Y].Flag == PointFlags.Empty) {
                texMap[point.X - 1, point.Y].Flag = PointFlags.Marked;
                mates.Add(texMap[point.X - 1, point.Y]);
            }
            if (point.X < texSize.x - 1 && texMap[point.X + 1, point.Y].Flag == PointFlags.Empty) {
                texMap[point.X + 1, point.Y].Flag = PointFlags.Marked;
                mates.Add(texMap[point.X + 1, point.Y]);
            }
            if (point.Y > 0 && texMap[point.X, point.Y - 1].Flag == PointFlags.Empty) {
                texMap[point.X, point.Y - 1].Flag = PointFlags.Marked;
                mates.Add(texMap[point.X, point.Y - 1]);
            }
            if (point.Y < texSize.y - 1 && texMap[point.X, point.Y + 1].Flag == PointFlags.Empty) {
                texMap[point.X, point.Y + 1].Flag = PointFlags.Marked;
                mates.Add(texMap[point.X, point.Y + 1]);
            }
        }

        #endregion

        #region Markup Sprite

        /// <summary>
        /// The first marker lying inside the region sets its ZoneColor. When none does, cyan is
        /// returned but ZoneColor is left as it was.
        /// </summary>
        private static Color GetThemeGroupColor(ImageData image, ImageInfo markers) {
            foreach (ImageMarker imageMarker in markers.Markers) {
                ImagePoint point = new ImagePoint(imageMarker.X, imageMarker.Y);
                if (image.ContainsPoint(point)) {
                    image.ZoneColor = imageMarker.Col;
                    return imageMarker.Col;
                }
            }
            return Color.cyan;
        }

        /// <summary>
        /// Loads MarkersConfig.xml from Documents storage on every call and takes the entry whose
        /// ImageName equals the texture name; without one, all regions stay Color.clear. Regions
        /// are disjoint at this point, so each marker colors at most the region holding its pixel,
        /// and a later marker in the same region overwrites an earlier one.
        /// </summary>
        private static void MarkImages(Texture tex, List<ImageData> images) {
            var info = Config<ImageMarkerConfig, XmlSerializationPolicy>.Load(StorageType.Documents, "MarkersConfig.xml", false);
            ImageInfo imageInfo = info.Images.FirstOrDefault(img => img != null && img.ImageName == tex.name);
            if (imageInfo == null) {
                return;
            }
            foreach (ImageMarker imageMarker in imageInfo.Markers) {
                ImagePoint point = new ImagePoint(imageMarker.X, imageMarker.Y);
                foreach (ImageData imageData in images) {
                    if (imageData.ContainsPoint(point)) {
                        imageData.ZoneColor = imageMarker.Col;
                    }
                }
            }
        }
        
        /// <summary>
        /// Does the same lookup against AnimationMarkersConfig.xml but only sets
        /// IsUsedForAnimation. It runs after Combine, so it flags merged regions.
        /// </summary>
        private static void MarkImagesForAnimation(Texture tex, List<ImageData> images) {
            var info = Config<ImageMarkerConfig, XmlSerializationPolicy>.Load(StorageType.Documents, "AnimationMarkersConfig.xml", false);
            ImageInfo imageInfo = info.Images.FirstOrDefault(img => img != null && img.ImageName == tex.name);
            if (imageInfo == null) {
                return;
            }
            foreach (ImageMarker imageMarker in imageInfo.Markers) {
                ImagePoint point = new ImagePoint(imageMarker.X, imageMarker.Y);
                foreach (ImageData imageData in images) {
                    if (imageData.ContainsPoint(point)) {
                        imageData.IsUsedForAnimation = true;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds a white mask: pixels in the expanded point set are opaque white and all others
        /// transparent white. For example, a region spanning x 10..20 becomes 9..21 after
        /// ExpandImage (Width 12), so the texture is 14 wide. The extra decrement puts texture
        /// column 0 at source x 8, so the mask covers x 8..21. Calling it twice on the same data
        /// would shift it again.
        /// </summary>
        private static Texture2D CreateTexture(string sourceName, ImageData data) {
            ExpandImage(data);
            Texture2D texture = new Texture2D(data.Width + 2, data.Height + 2, TextureFormat.ARGB32, false) { name = "pictureCutter_texture_" + UnityEngine.Random.Range(0, 10000) };
            data.StartX--;
            data.StartY--;
            
            // The texture ends up named after the source texture.
            texture.name = sourceName;
            Color solidColor = Color.white;
            Color emptyColor = new Color(1, 1, 1,0);
            ImagePoint imagePoint = new ImagePoint();
            for (int i = 0; i < texture.height; ++i) {
                for (int j = 0; j < texture.width; ++j) {
                    imagePoint.X = j + data.StartX;
                    imagePoint.Y = i + data.StartY;
                    if (data.Points.Contains(imagePoint)) {
                        texture.SetPixel(j, i, solidColor);
                    }
                    else {
                        texture.SetPixel(j, i, emptyColor);
                    }
                }
            }
            texture.Apply();
            return texture;
        }

        /// <summary>
        /// Widens the box by one pixel on each side, then grows the point set. The first pass scans
        /// upward and adds each pixel whose right or upper neighbour is in the set. The second pass
        /// scans downward and adds each pixel whose left or lower neighbour is in it, counting
        /// pixels added by the first pass. Both passes cover x from StartX to EndX - 1 and y from
        /// StartY to EndY - 1 of the widened box.
        /// </summary>
        private static void ExpandImage(ImageData data) {
            data.StartX--;
            data.StartY--;
            data.EndX++;
            data.EndY++;
            ImagePoint point = new ImagePoint();
            for (int i = data.StartY; i < data.Height + data.StartY; ++i) {
                for (int j = data.StartX; j < data.Width + data.StartX; ++j) {
                    point.X = j + 1;
                    point.Y = i;
                    if (data.ContainsPoint(point) && !data.ContainsPoint(new ImagePoint(j, i, PointFlags.Filled))) {
                        data.Points.Add(new ImagePoint(j, i, PointFlags.Filled));
                        continue;
                    }
                    point.X = j;
                    point.Y = i + 1;
                    if (data.ContainsPoint(point) && !data.ContainsPoint(new ImagePoint(j, i, PointFlags.Filled))) {
                        data.Points.Add(new ImagePoint(j, i, PointFlags.Filled));
                        continue;
                    }
                }
            }
            for (int i = data.Height + data.StartY - 1; i >= data.StartY; --i) {
                for (int j = data.Width + data.StartX - 1; j >= data.StartX; --j) {
                    point.X = j - 1;
                    point.Y = i;
                    if (data.ContainsPoint(point) && !data.ContainsPoint(new ImagePoint(j, i, PointFlags.Filled))) {
                        data.Points.Add(new ImagePoint(j, i, PointFlags.Filled));
                        continue;
                    }
                    point.X = j ;
                    point.Y = i - 1 ;
                    if (data.ContainsPoint(point) && !data.ContainsPoint(new ImagePoint(j, i, PointFlags.Filled))) {
                        data.Points.Add(new ImagePoint(j, i, PointFlags.Filled));
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// объединить области с одинаковыми цветами в одно
        /// </summary>
        private static List<ImageData> Combine(IList<ImageData> images) {
            // Consumes its input: each entry is removed from images as it is handled, so callers
            // must use the returned list. Color.clear regions pass through one by one, and each
            // colored region absorbs every later region of the same color. For example, colors
            // [red, clear, red, blue] give [red (first and third merged), clear, blue].
            List<ImageData> result = new List<ImageData>();
            for (int i = 0; i < images.Count; i++) {
                //области без цвета не объединяем
                if (images[i].ZoneColor == Color.clear) {
                    result.Add(images[i]);
                    images.RemoveAt(i);
                    i--;
                    continue;
                }
                ImageData curentImage = images[i];
                images.RemoveAt(i);
                i--;
                //объединяем области с одинаковыми цветами
                for (int j = 0; j < images.Count; j++) {
                    if (curentImage.ZoneColor == images[j].ZoneColor) {
                        // The merged region keeps curentImage's color and animation flag.
                        curentImage.Combine(images[j]);
                        images.RemoveAt(j);
                        j--;
                    }
                }
                result.Add(curentImage);
            }
            return result;
        }

        /// <summary>
        /// A pixel coordinate plus a traversal flag. Equality and hashing use only X and Y, so sets
        /// find a point whatever its Flag; for example, (3, 7) hashes to 3007.
        /// </summary>
        private struct ImagePoint {
            public int X;
            public int Y;
            public PointFlags Flag;

            public ImagePoint(int x, int y) {
                this.X = x;
                this.Y = y;
                this.Flag = PointFlags.Empty;
            }
            public ImagePoint(int x, int y, PointFlags flag) {
                this.X = x;
                this.Y = y;
                this.Flag = flag;
            }

            public override string ToString() {
                return string.Format("x = {0}, y = {1} ", X, Y);
            }
    
            public override int GetHashCode()
            {
                return X * 1000 + Y;
            }
    
            public override bool Equals(object point)
            {
                if (point is ImagePoint) {
                    return ((ImagePoint) point).X == X && ((ImagePoint) point).Y == Y;
                }
                return base.Equals(point);
            }
        }

        /// <summary>
        /// One region: its inclusive bounding box, its pixels, the color assigned by markers
        /// (Color.clear until set) and the animation flag.
        /// </summary>
        private class ImageData {
            public int StartX;
            public int StartY;
            public int EndX;
            public int EndY;
            public Color ZoneColor;
            public bool IsUsedForAnimation;
            private HashSet<ImagePoint> _points;

            public ImageData(int sX, int sY, int eX, int eY) {
                StartX = sX;
                StartY = sY;
                EndX = eX;
                EndY = eY;
                ZoneColor = Color.clear;
                _points = new HashSet<ImagePoint>();
            }

            /// <summary>
            /// This is end minus start, so a one-pixel region has Width 0; CreateTexture
            /// compensates by adding 2.
            /// </summary>
            public int Width {
                get { return EndX - StartX; }
            }

            public int Height {
                get { return EndY - StartY; }
            }

            public ImagePoint StartPosition {
                get { return new ImagePoint(StartX, StartY); }
            }

            public ImagePoint EndPosition {
                get { return new ImagePoint(EndX, EndY); }
            }

            public override string ToString() {
                return string.Format("start position : {0}; end position {1}", StartPosition, EndPosition);
            }

            public HashSet<ImagePoint> Points {
                get { return _points; }
            }

            public bool ContainsPoint(ImagePoint point) {
                return _points.Contains(point);
            }

            /// <summary>
            /// Unions the bounding boxes and point sets and leaves this instance's ZoneColor and
            /// IsUsedForAnimation unchanged.
            /// </summary>
            public void Combine(ImageData imageData) {
                StartX = StartX < imageData.StartX ? StartX : imageData.StartX;
                StartY = StartY < imageData.StartY ? StartY : imageData.StartY;
                EndX = EndX > imageData.EndX ? EndX : imageData.EndX;
                EndY = EndY > imageData.EndY ? EndY : imageData.EndY;
                foreach (ImagePoint point in imageData.Points) {
                    Points.Add(point);
                }
            }
        }

        /// <summary>
        /// Empty means fillable and unvisited; Border is opaque outline and is never filled; Marked
        /// means queued for the next flood-fill layer; Filled means assigned to a region.
        /// </summary>
        private enum PointFlags {
            Empty = 0,
            Border = 1,
            Marked = 2,
            Filled = 3,
        }
    }
}
