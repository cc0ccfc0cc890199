/*
 * Lazily created helper that persists across scene loads and runs an action after a delay, or at
 * the end of the current frame, using a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class DelayCallManager : MonoBehaviour
{
    private static DelayCallManager _instance;
    private Action _func;
    private float _waitSeconds;

    public static DelayCallManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Init adds the component, and its Awake sets _instance during AddComponent, so
                // _instance is set by the time Init returns.
                Init();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private static void Init()
    {
        var gameObject = new GameObject("delayCallManagerObject");
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<DelayCallManager>();
    }

    public void DelayMethodCall(Action func, float waitSeconds = 0)
    {
        _func = func;
        _waitSeconds = waitSeconds;
        StartCoroutine(DelayMethodCallCoroutine());
    }

    /// <summary>
    /// The fields are copied before the first yield. StartCoroutine runs this far at once, so a
    /// later DelayMethodCall that overwrites _func cannot change a pending call. A delay of 0 or
    /// less waits for the end of the frame.
    /// </summary>
    IEnumerator DelayMethodCallCoroutine()
    {
        var func = _func;
        var waitSeconds = _waitSeconds;
        if (waitSeconds > 0)
            yield return new WaitForSeconds(waitSeconds);
        else
            yield return new WaitForEndOfFrame();
        func();
    }
}
