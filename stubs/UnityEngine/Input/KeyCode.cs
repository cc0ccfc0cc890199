// Stand-in for Unity's UnityEngine.KeyCode (engine not available here): the keys the player can send (Escape is Android's back key).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
