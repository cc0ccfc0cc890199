// Stand-in for Unity's UnityEngine.SceneManagement.Scene (engine not available here): the active scene's name.
namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        private readonly string _name;

        internal Scene(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }
    }
}
