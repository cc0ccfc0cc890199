// Stand-in for Unity's UnityEngine.SystemLanguage (engine not available here): the device language (English here), by Unity's name.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10
    }
}
