/*
 * Base class for brush tools. Subclasses fill the colour and gradient matrix lists and answer
 * pixel and weight queries by radius. The static helpers build those matrices from textures, from
 * a solid colour or from a computed round falloff, and the lists are cleared on release.
 */
using UnityEngine;
using System.Collections.Generic;
using SyroLio.UI;

namespace BookPainter.UI
{
    public abstract class DrawToolController : MGComponent
    {
        protected bool _isCalculated;
        protected List<Color32[,]> _colors = new List<Color32[,]>();
        protected List<float[,]> _gradients = new List<float[,]>(); 
		
		public abstract void Calculate();
		protected abstract void FillGradients();
		protected abstract void FillColors();
		public int MinRadius{get;protected set;}
		public int MaxRadius { get;protected set;}
		public abstract int MinDistance{get;protected set;}
		public abstract Color32[,] GetPixels(int startx, int starty, int radius);
		public abstract float[,] GetGradients(int radius);
		public abstract int GetID();

        protected override void OnReleaseResources ()
        {
            base.OnReleaseResources();

            _colors.Clear();
            _gradients.Clear();
        }


        /// <summary>
        /// Builds a size-by-size weight mask, where size = 2 * radius, indexed [x, y]. Each pixel's
        /// weight depends on the distance from its centre to the mask centre. Pixels beyond radius
        /// + 1 get 0; the rest get GaussFalloff times opacity, clamped to 0..1 by Lerp. With the
        /// default opacity of 400 the weight stays at 1 out to about the radius and then drops
        /// fast: for radius 10, distance 11 gives about 400 * 0.00054 ≈ 0.2.
        /// </summary>
        public static float[,] GenerateCircle(int radius, int opacity=400)
        {

			int size = radius*2;
            float[,] weights = new float[size, size];

            Vector2 edgeOfPixel = new Vector2(0, 0);
            Vector2 sizeVector = new Vector2(size, size);
            Vector2 center = sizeVector / 2;

            int xMax = size;
            int yMax = size;

            float maxDistance = (radius + 1) * (radius + 1);    // tweaked to ensure clean fadeout


            for (int i = 0; i < xMax; ++i)
            {
                for (int j = 0; j < yMax; ++j)
                {
                    Vector2 currentPoint = new Vector2(i, j) + edgeOfPixel;
                    Vector2 pixelCenter = currentPoint + new Vector2(0.5f, 0.5f);
                    float distance = (pixelCenter - center).sqrMagnitude;


                    if (distance > maxDistance)
                    {
                        weights[i, j] = 0;
                    }
                    else
                    {
                        distance = GaussFalloff(Mathf.Sqrt(distance), radius) * opacity;

                        if (distance > 0)
                        {
							weights[i, j] = Mathf.Lerp(0f, 1f, distance);
                        }
                        else
                        {
                            weights[i, j] = 0;
                        }
                    }
                }
            }
            return weights;
        }


        /// <summary>
        /// Copies the texture pixel by pixel into an [x, y] matrix with GetPixel, so the texture
        /// must be readable; Color converts to Color32 on assignment.
        /// </summary>
        protected static Color32[,] GenerateColorMatrixFromTexture(Texture2D tex)
        {
            int width = tex.width;
            int height = tex.height;

            Color32[,] res = new Color32[width, height];

            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < height; ++j)
                {
                    res[i, j] = tex.GetPixel(i, j);
                }
            }
            return res;
        }
        protected static Color32[,] GenerateSolidColorMatrix(Color color, int width)
        {
            Color32[,] res = new Color32[width, width];

            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    res[i, j] = color;
                }
            }
            return res;

        }
		/// <summary>
		/// Builds a width-by-width mask from the texture's alpha; columns past the texture width
		/// are filled with 0, padding a narrower texture on the right.
		/// </summary>
		protected static float[,] GenerateGradientFromAlpha(Texture2D tex, int width)
        {
            float[,] res = new float[width, width];

			Color pixel;
			pixel = new Color();

            for (int i = 0; i < width; ++i)
            {
				
                for (int j = 0; j < width; ++j)
                {
					if (i < tex.width)
					{
						pixel = tex.GetPixel(i, j); 
						res[i, j] = pixel.a;
					}
					else
					{
						res[i, j] = 0f;
					}
                }
            }
            return res;
        }


        /// <summary>
        /// Returns 360^-((d/r)^2.5 + 0.01) clamped to 0..1, which is about 0.94 at the centre and
        /// about 0.0026 at d = r; callers multiply by opacity before clamping.
        /// </summary>
        static float GaussFalloff(float distance, float inRadius)
        {
            return Mathf.Clamp01(Mathf.Pow(360, -Mathf.Pow(distance / inRadius, 2.5f) - 0.01f));
        }		
    }
}
