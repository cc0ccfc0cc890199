using UnityEngine;

/// <summary>
/// The first touch, read from Input (the mouse position when no finger is down).
/// </summary>
public static class TouchUtil
{
    public static bool IsTouchBegin
    {
        get { return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began; }
    }

    public static bool IsTouchEnd
    {
        get
        {
            if (Input.touchCount == 0)
            {
                return false;
            }
            var phase = Input.GetTouch(0).phase;
            return phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
        }
    }

    public static Vector2 GetTouchPosition()
    {
        return Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
    }
}
