/*
 * Runs a coroutine that writes the time elapsed since startTime into a Text as mm:ss, about once
 * per second, until the caller stops it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    public static class TimerTextUtil
    {
        /// <summary>
        /// A single cached wait, shared by every running stopwatch.
        /// </summary>
        private static readonly WaitForSeconds _waitForSecond = new WaitForSeconds(1);

        public static IEnumerator RunStopwatch(Text text, float startTime)
        {
            while(true)
            {
                var elapsedTime = TimeSpan.FromSeconds(Time.time - startTime);

                text.text = elapsedTime.GetMinutesFormattedTime();

                yield return _waitForSecond;
            }
        }
    }
}
