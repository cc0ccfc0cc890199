/*
 * Declares an empty MonoBehaviour subclass with no members of its own.
 */
using UnityEngine;

namespace BookPainter.UI.MainMenu.States
{
    public class CoroutineMonoBehaviour : MonoBehaviour
    {
    }
}
