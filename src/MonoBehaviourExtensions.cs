/*
 * Small coroutine helpers for MonoBehaviours: run an action after a delay (scaled time) or at the
 * end of the current frame. Each returns the Coroutine so it can be stopped.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static Coroutine Wait(this MonoBehaviour behaviour, float seconds, Action action)
    {
        return behaviour.StartCoroutine(WaitRoutine(seconds, action));
    }

    public static Coroutine EndOfFrameCoroutine(this MonoBehaviour behaviour, Action action)
    {
        return behaviour.StartCoroutine(EndOfFrameRoutine(action));
    }

    private static IEnumerator WaitRoutine(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    private static IEnumerator EndOfFrameRoutine(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }
}
