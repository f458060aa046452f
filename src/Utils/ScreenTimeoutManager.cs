/*
 * Keeps the screen awake while the user is active and hands control back to the system sleep
 * setting after MAX_ALLOWED_NO_INPUT_TIME seconds without input. Update records each frame in
 * which mouse button 0 is held. A watcher coroutine polls _lastTouchTime and raises
 * _maxAllowedNoInputTimePassed, which switches to SystemSetting. A later touch, or a resume from
 * pause, restores NeverSleep and restarts the watcher.
 */
using System;
using Sirenix.OdinInspector;

using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;
using RSG;
using Object = UnityEngine.Object;

namespace Utils
{
    public class ScreenTimeoutManager : MonoBehaviour
    {
        #region Main

        private enum SleepTimeoutType
        { 
            NeverSleep, 
            SystemSetting, 
        }
        
        /// <summary>
        /// The first instance to wake keeps this. Later ones are destroyed in Awake before they
        /// initialize, so only one watcher and one handler exist.
        /// </summary>
        private static ScreenTimeoutManager _instance;

        private const int MAX_ALLOWED_NO_INPUT_TIME = 60; // Max allowed idle time, after that we will keep screen awake (in case we missed some input)

        private float _lastTouchTime; // Last time user has touched the screen - to considder him offline
        private SleepTimeoutType _currentSleepTimeoutType;

        /// <summary>
        /// Maps the enum to Unity's SleepTimeout constants, which are the values
        /// Screen.sleepTimeout takes.
        /// </summary>
        private readonly Dictionary<SleepTimeoutType, int> _sleepTimeoutDictionary = new Dictionary<SleepTimeoutType, int>()
        {
            {SleepTimeoutType.NeverSleep, SleepTimeout.NeverSleep},
            {SleepTimeoutType.SystemSetting, SleepTimeout.SystemSetting},
        };

        private event Action _maxAllowedNoInputTimePassed;

        void Awake()
        {
			if(_instance != null)
            {
                Object.Destroy(gameObject);
				return;
            }

			_instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }

        private void Initialize()
        {
            Setup();
        }

        private void Setup()
        {
            SetSleepTimeout(SleepTimeoutType.NeverSleep);
            StartCoroutine(CheckIfMaxAllowedNoInputTimePassed());
            _maxAllowedNoInputTimePassed += OnMaxAllowedNoInputTimePassed;
        }

        private void SetSleepTimeout(SleepTimeoutType sleepTimeoutType)
        {
            _currentSleepTimeoutType = sleepTimeoutType;
            Screen.sleepTimeout = _sleepTimeoutDictionary[sleepTimeoutType];
        }

        private void OnMaxAllowedNoInputTimePassed()
        {
            SetSleepTimeout(SleepTimeoutType.SystemSetting);
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                return;
            }

            // A resume counts as a touch: it refreshes the idle clock and restores NeverSleep if
            // it had lapsed.
            UpdateLastUserTouchTime(true);
            TryForceUpdateToNeverSleep(true);
        }

        void Update()
        {
            // On touch devices Unity reports the first touch as mouse button 0 by default, so this
            // covers touches as well as clicks.
            var isTouching = Input.GetMouseButton(0);

            UpdateLastUserTouchTime(isTouching);
            TryForceUpdateToNeverSleep(isTouching);
        }

        private void UpdateLastUserTouchTime(bool isTouching)
        {
            _lastTouchTime = isTouching ? Time.time : _lastTouchTime;
        }

        private void TryForceUpdateToNeverSleep(bool isTouching)
        {
            // While the mode is still NeverSleep nothing is needed, since the running watcher
            // reads the updated _lastTouchTime itself.
            if (!isTouching || _currentSleepTimeoutType != SleepTimeoutType.SystemSetting)
                return;

            SetSleepTimeout(SleepTimeoutType.NeverSleep);
            // Stops any coroutines on this component before starting the new watcher, so one
            // watcher runs.
            StopAllCoroutines();
            StartCoroutine(CheckIfMaxAllowedNoInputTimePassed());
        }

        private IEnumerator CheckIfMaxAllowedNoInputTimePassed()
        {
            // Example: a last touch at 100 keeps the loop going while Time.time is below 160. On
            // the first frame at or past 160 the event fires and the coroutine ends.
            while (_lastTouchTime + MAX_ALLOWED_NO_INPUT_TIME > Time.time)
            {
                yield return null;
            }

            _maxAllowedNoInputTimePassed.SafeInvoke();
        }

        #endregion
    }
}
