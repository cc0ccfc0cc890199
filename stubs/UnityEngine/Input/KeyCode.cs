// Stand-in for Unity's UnityEngine.KeyCode (engine not available here): the keys the player can send (Escape is Android's back key).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
