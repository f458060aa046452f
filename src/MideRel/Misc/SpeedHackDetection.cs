/*
 * Compares game time with the wall clock to detect a changed clock rate. Every _framesToSum frames
 * it sums the unscaled frame deltas and checks them against the DateTime span since the last
 * check. When the gap exceeds the threshold for more than the required number of consecutive
 * windows, SpeedHackDetected fires. With _fireExactlyOnce set, the component then clears its
 * subscribers and destroys itself.
 */
using System;
using UnityEngine;

namespace MideRel.Misc
{
    public class SpeedHackDetection : MonoBehaviour
    {
        #region Exposed in the editor

        [SerializeField] private int _consecutiveDetectionsToVerify = 3;
        [SerializeField] private float _realTimeVsUnityTimeTreshold = 0.5f;
        [SerializeField] private int _framesToSum = 60;
        [SerializeField] private bool _fireExactlyOnce = true;

        #endregion

        #region Members

        private int _consecutivePositiveDetections;
        private DateTime lastDateTime;
        private int _frameCounter;
        private float _deltaSum;

        #endregion

        #region Public events

        public event Action SpeedHackDetected;

        #endregion

        #region Unity methods

        private void Awake()
        {
            lastDateTime = DateTime.Now;
        }

        private void Update()
        {
            _frameCounter++;
            // Dividing by timeScale removes deliberate scaling. For example, a deltaTime of 0.008
            // at timeScale 0.5 counts as 0.016 seconds.
            _deltaSum += Time.deltaTime/Time.timeScale;

            if (!(_frameCounter >= _framesToSum))
            {
                return;
            }

            _frameCounter = 0;

            var nowDateTime = DateTime.Now;
            var timespan = nowDateTime - lastDateTime;

            // For example, if 60 frames sum to 1.0 s while the clock advanced 1.6 s, the gap is
            // 0.6, which is above the default 0.5.
            var difference = Mathf.Abs((float) (timespan.TotalSeconds - _deltaSum));
            if (difference > _realTimeVsUnityTimeTreshold)
            {
                _consecutivePositiveDetections++;

                // Strictly greater, so it fires on the window after the count is reached, and on
                // every later one unless _fireExactlyOnce is set.
                if (_consecutivePositiveDetections > _consecutiveDetectionsToVerify)
                {
                    if (SpeedHackDetected != null)
                    {
                        SpeedHackDetected();
                    }

                    if (_fireExactlyOnce)
                    {
                        SpeedHackDetected = null;
                        Destroy(this);
                        return;
                    }
                }
            }
            else
            {
                // Any window within the threshold resets the streak.
                _consecutivePositiveDetections = 0;
            }

            lastDateTime = nowDateTime;
            _deltaSum = 0;
        } 

        #endregion
    }
}
