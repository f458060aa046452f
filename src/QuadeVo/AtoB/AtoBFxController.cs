/*
 * Spawns count copies of a body prefab found by name, each in its own coroutine, which waits a
 * start delay, moves its copy along a Bezier segment with eased progress and scale, and then
 * destroys it. A countdown shared through the closure fires onCompleteItem on each arrival and
 * onCompleteAll after the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuadeVo.AtoB
{
    /// <summary>
    /// Flies copies of a named body along a Bezier segment, each over the motion's duration, and
    /// reports every arrival and then the end of all.
    /// </summary>
    public class AtoBFxController : MonoBehaviour
    {
        public Camera MainCamera;
        public float DistanceFromCamera = 10f;

        [SerializeField] private List<ItemsBody> _bodies = new List<ItemsBody>();
        [SerializeField] private Transform _container;

        private int _running;

        public void StartAtoB(int count, string bodyName, BezierSegment segment, MotionData motion, bool reverse,
            Action onCompleteItem, Action onCompleteAll)
        {
            ItemsBody body = _bodies.Find(b => b.Name == bodyName);
            // Every callback captures this variable, so all items decrement one counter; with a
            // count of 0 no coroutine starts and onCompleteAll is not raised.
            int left = count;
            for (int i = 0; i < count; i++)
            {
                StartCoroutine(Fly(body.Body, segment, motion, reverse, () =>
                {
                    onCompleteItem?.Invoke();
                    if (--left == 0)
                    {
                        onCompleteAll?.Invoke();
                    }
                }));
            }
        }

        private IEnumerator Fly(GameObject bodyPrefab, BezierSegment segment, MotionData motion, bool reverse, Action onArrived)
        {
            GameObject item = Instantiate(bodyPrefab, _container);
            // With reverse set, the item starts at the segment's end (1) and its progress runs
            // back to 0.
            item.transform.position = segment.Evaluate(reverse ? 1f : 0f);
            item.transform.localScale = Vector3.one * motion.ScaleStart;
            float delay = motion.StartDelay;
            while (delay > 0f)
            {
                delay -= Time.deltaTime;
                yield return null;
            }

            float duration = motion.RandomizedDuration();
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                // Progress is clamped before the curve is applied, so the last frame lands on the
                // curve's value at 1; for example, an elapsed time of 0.6 with a duration of 0.5
                // gives the curve evaluated at 1.
                float t = motion.CurveProgressRemap.Evaluate(Mathf.Clamp01(elapsed / duration));
                item.transform.position = segment.Evaluate(reverse ? 1f - t : t);
                item.transform.localScale = Vector3.one * Mathf.Lerp(motion.ScaleStart, motion.ScaleEnd, t);
                yield return null;
            }

            Destroy(item);
            onArrived();
        }
    }
}
