// Stand-in for Unity's UnityEngine.Behaviour (engine not available here): enabled and isActiveAndEnabled.
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb && _gameObject != null && _gameObject.IsLive && _gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        mb.AwakeAndEnable();
                    }
                    else
                    {
                        mb.Disable();
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && !_destroyed && _gameObject.activeInHierarchy; }
        }
    }
}
