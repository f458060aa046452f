/*
 * Coroutine bodies that wait for a target time. One runs once and reports the formatted time left
 * each frame. The other repeats forever every period of hours and stores each new target through
 * GameManager.
 */
using System;
using System.Collections;

namespace Game.Scripts.Utilities
{
    public class GameTimer
    {
        public event Action TimerStopped;

        /// <summary>
        /// Once the target time is reached it raises TimerStopped and ends, even if that was
        /// already true on the first frame.
        /// </summary>
        public IEnumerator UpdateTimerRoutine(DateTime nextUpdateDate, Action<string> updateTimer)
        {
            while (true)
            {
                if (nextUpdateDate <= DateTime.Now)
                {
                    TimerStopped?.Invoke();
                    yield break;
                }
                
                // The remaining time is recomputed from the clock each frame, so slow frames do
                // not make it drift.
                TimeSpan timeLeft = nextUpdateDate - DateTime.Now;

                updateTimer(TimeSpanUtil.GetFormattedTime(timeLeft));

                yield return null;
            }
        }

        public IEnumerator UpdateTimerByPeriodRoutine(DateTime nextUpdateDate, float period, Action updateTimer)
        {
            // MinValue means no stored date, so the first tick waits one full period; a period of
            // 4 gives a four-hour wait.
            if (nextUpdateDate == DateTime.MinValue)
            {
                nextUpdateDate = DateTime.Now.AddHours(period);
            }

            while (true)
            {
                if (nextUpdateDate <= DateTime.Now)
                {
                    updateTimer?.Invoke();
                    // The next target counts from the moment of firing, so periods missed during a
                    // long pause fire only once.
                    nextUpdateDate = DateTime.Now.AddHours(period);
                    GameManager.instance.UpdateLastAccumulationCoinsDate(nextUpdateDate);
                }
                
                yield return null;
            }
        }
    }
}
