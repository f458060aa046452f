/*
 * Creates RSG promises that coroutines settle later: after a delay, at the end of the frame, or
 * once a condition holds, with rejection on timeout. Each public method makes a pending Promise,
 * starts a routine that settles it, and returns the promise at once so callers can chain on it.
 */
using System;
using System.Collections;
using RSG;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Promises resolved by coroutines: on the owner when one is given (they stop with it),
    /// otherwise on the persistent helper object.
    /// </summary>
    public static class PromiseUtils
    {
        public static IPromise WaitFor(float seconds)
        {
            return WaitFor(JBMonoHelper.HelperGameObject, seconds);
        }

        public static IPromise WaitFor(MonoBehaviour owner, float seconds)
        {
            var promise = new Promise();
            // WaitForSeconds follows scaled time, so a timeScale of 0 holds this promise back.
            owner.StartCoroutine(ResolveAfter(new WaitForSeconds(seconds), promise));
            return promise;
        }

        public static IPromise WaitForEndOfFrame()
        {
            var promise = new Promise();
            JBMonoHelper.HelperGameObject.StartCoroutine(ResolveAfter(new WaitForEndOfFrame(), promise));
            return promise;
        }

        /// <summary>
        /// Resolves on the first frame the condition holds; rejects once timeout seconds of real
        /// time pass without it.
        /// </summary>
        public static IPromise WaitForCondition(Func<bool> condition, float timeout, bool printLogOnReject = true)
        {
            var promise = new Promise();
            JBMonoHelper.HelperGameObject.StartCoroutine(WaitForConditionRoutine(condition, timeout, printLogOnReject, promise));
            return promise;
        }

        private static IEnumerator ResolveAfter(object wait, Promise promise)
        {
            yield return wait;
            promise.Resolve();
        }

        private static IEnumerator WaitForConditionRoutine(Func<bool> condition, float timeout, bool printLogOnReject, Promise promise)
        {
            // Unscaled time keeps the timeout running while timeScale is 0; for example, a timeout
            // of 5 at unscaledTime 12 gives an end time of 17.
            float endTime = Time.unscaledTime + timeout;
            // The condition is checked before the timeout, so a condition that already holds
            // resolves on the routine's first run, even with a timeout of zero.
            while (!condition())
            {
                if (Time.unscaledTime >= endTime)
                {
                    var message = string.Format("PromiseUtils: condition not met within {0} seconds", timeout);
                    if (printLogOnReject)
                    {
                        Debug.LogWarning(message);
                    }

                    // The warning depends only on printLogOnReject, while the rejection with a
                    // TimeoutException happens either way.
                    promise.Reject(new TimeoutException(message));
                    yield break;
                }

                yield return null;
            }

            promise.Resolve();
        }
    }
}
