// Stand-in for Unity's UnityEngine.RenderTexture (engine not available here): an in-memory render target that Camera.Render draws into.
namespace UnityEngine
{
    public partial class RenderTexture : Texture
    {
        private static RenderTexture _active;

        static RenderTexture()
        {
            EngineLoop.OnReset += () => _active = null;
        }

        public RenderTexture(int width, int height, int depth)
        {
            // The depth argument is ignored, while Unity uses it as the bit count of the depth
            // buffer.
            Allocate(width, height);
        }

        public static RenderTexture active
        {
            get { return _active; }
            set { _active = value; }
        }

        public override int width
        {
            get { return _width; }
            set { Resize(value, _height); }
        }

        public override int height
        {
            get { return _height; }
            set { Resize(_width, value); }
        }

        private void Resize(int newWidth, int newHeight)
        {
            if (newWidth != _width || newHeight != _height)
            {
                Allocate(newWidth, newHeight);
            }
        }
    }
}
