// Stand-in for Unity's UnityEngine.Material (engine not available here): the shader a graphic draws with.
namespace UnityEngine
{
    public partial class Material : Object
    {
        // For the stand-ins' blank placeholders.
        internal Material()
            : this(Shader.Find("UI/Default"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
    }
}
