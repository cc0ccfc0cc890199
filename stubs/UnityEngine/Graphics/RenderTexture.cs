// Stand-in for Unity's UnityEngine.RenderTexture (engine not available here): an in-memory render target that Camera.Render draws into.
using System;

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
            Allocate(width, height);
            this.depth = depth;
        }

        public static RenderTexture active
        {
            get { return _active; }
            set { _active = value; }
        }

        public int depth { get; set; }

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

        public static RenderTexture GetTemporary(int width, int height)
        {
            return new RenderTexture(width, height, 0);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp?.Release();
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
            Pixels = new Color32[_width * _height];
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
