// Stand-in for Unity's UnityEngine.Graphics (engine not available here): Blit copies a texture into a render texture, scaled.
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture target = dest;
            if (source == null || target == null)
            {
                return;
            }
            float sx = (float)source.width / target.width;
            float sy = (float)source.height / target.height;
            bool bilinear = source.filterMode != FilterMode.Point;
            for (int y = 0; y < target.height; y++)
            {
                for (int x = 0; x < target.width; x++)
                {
                    target.Pixels[y * target.width + x] = source.Sample((x + 0.5f) * sx, (y + 0.5f) * sy, bilinear);
                }
            }
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Blit(source, dest);
        }
    }
}
