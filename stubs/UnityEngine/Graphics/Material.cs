// Stand-in for Unity's UnityEngine.Material (engine not available here): a shader with named texture, colour and float properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        // For the stand-ins' blank placeholders.
        internal Material()
            : this(Shader.Find("UI/Default"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            _colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _textures = new Dictionary<string, Texture>(source._textures);
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        #region Properties by name

        public bool HasProperty(string propertyName)
        {
            return _textures.ContainsKey(propertyName) || _colors.ContainsKey(propertyName) || _floats.ContainsKey(propertyName);
        }

        public void SetTexture(string propertyName, Texture value)
        {
            _textures[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture value;
            return _textures.TryGetValue(propertyName, out value) ? value : null;
        }

        public void SetColor(string propertyName, Color value)
        {
            _colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            return _colors.TryGetValue(propertyName, out value) ? value : Color.clear;
        }

        public void SetFloat(string propertyName, float value)
        {
            _floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return _floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        #endregion
    }
}
