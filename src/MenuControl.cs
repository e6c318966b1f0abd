/*
 * Waits for a span of unscaled real time, so a coroutine still advances while Time.timeScale is
 * zero.
 */
using System.Collections;
using UnityEngine;

public static class MenuControl
{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
