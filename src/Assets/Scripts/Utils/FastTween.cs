using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Frame-by-frame tweens as coroutines: the caller runs (or yields) the returned routine, so
    /// the tween stops with the caller's object.
    /// </summary>
    public static class FastTween
    {
        public static IEnumerator Tween(Vector3 from, Vector3 to, float duration, Action<Vector3> onUpdate,
            TweenEases.EaseType ease, Action onComplete)
        {
            float elapsed = 0;
            while (elapsed < duration)
            {
                onUpdate(Vector3.Lerp(from, to, TweenEases.Evaluate(ease, elapsed / duration)));
                yield return null;
                elapsed += Time.deltaTime;
            }

            onUpdate(to);
            onComplete?.Invoke();
        }
    }
}
