/*
 * Raises a static event once per real-time second, carrying the count since Init, unaffected by
 * Time.timeScale.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Tools
{
    public class CounterOfSecond : MonoBehaviour
    {
        public static event Action<ulong> SecondChangedEvent;
        private ulong seconds = 0;

        public void Init()
        {
            StartCoroutine(Timer());
        }

        IEnumerator Timer()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(1.0f);
                seconds++;

                SecondChangedEvent?.Invoke(seconds);
            }
        }

        private void OnDestroy()
        {
            StopAllCoroutines();

            // Drops every subscriber of the static event together with this counter.
            SecondChangedEvent = null;
        }
    }
}
