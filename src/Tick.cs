/*
 * Calls a callback again and again from a coroutine started on GallaVan.C_Tools.mono, so the loop
 * lives and dies with that behaviour. Each pass waits before calling, so the first call comes one
 * interval after AddCallback, not at once.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 定时回调
/// </summary>
public static class Tick
{
    /// <summary>
    /// 每隔interval秒执行一次callback,共count次(count小于等于0时一直执行);ignoreTimeScale为true时按真实时间计时
    /// </summary>
    public static void AddCallback(Action callback, float interval, int count, bool ignoreTimeScale)
    {
        GallaVan.C_Tools.mono.StartCoroutine(Run(callback, interval, count, ignoreTimeScale));
    }

    static IEnumerator Run(Action callback, float interval, int count, bool ignoreTimeScale)
    {
        // A count of 0 or less keeps this condition true forever.
        for (int i = 0; count <= 0 || i < count; i++)
        {
            if (ignoreTimeScale)
                yield return new WaitForSecondsRealtime(interval);
            else
                yield return new WaitForSeconds(interval);
            callback();
        }
    }
}
