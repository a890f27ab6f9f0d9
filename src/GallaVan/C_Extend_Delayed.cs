/*
 * Delays and gradual values run as coroutines on a given MonoBehaviour. S_Delay returns a handle
 * whose d_DelayEndEvent, set by the caller right after the call, runs once the delay is over.
 * S_floatGradual moves a value from start to end over duration seconds, reporting it every frame
 * and the end value last.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GallaVan
{
    public static class C_Extend_Delayed
    {
        public class C_Delayed
        {
            public Action d_DelayEndEvent;
        }

        public static C_Delayed S_Delay(MonoBehaviour mono, float delay)
        {
            C_Delayed delayed = new C_Delayed();
            mono.StartCoroutine(I_Delay(delayed, delay));
            return delayed;
        }

        static IEnumerator I_Delay(C_Delayed delayed, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (delayed.d_DelayEndEvent != null)
            {
                delayed.d_DelayEndEvent();
            }
        }

        public static void S_floatGradual(MonoBehaviour mono, float startValue, float endValue, float duration, Action<float> changeEvent)
        {
            mono.StartCoroutine(I_floatGradual(startValue, endValue, duration, changeEvent));
        }

        static IEnumerator I_floatGradual(float startValue, float endValue, float duration, Action<float> changeEvent)
        {
            float time = 0;
            while (time < duration)
            {
                changeEvent(Mathf.Lerp(startValue, endValue, time / duration));
                yield return null;
                time += Time.deltaTime;
            }
            changeEvent(endValue);
        }
    }
}
