/*
 * Fetches the device's advertising identifier through the Android Java bridge, asking Google Play
 * services' AdvertisingIdClient on the current Unity activity, and caches it in a static field. A
 * failure is logged and yields an empty string, which is not cached, so the next call tries again.
 */
using System;
using MideRel.Logs;
using UnityEngine;

namespace MideRel.Advertising
{
    public static class AdvertisingUtil
    {
        #region Consts

        const string ANDROID_ID_ERROR = "Unable to fetch advertising ID {0}";

        #endregion

        #region Variables
        static string _adIdentifier;
        #endregion

        public static string GetAdvertisingIdentifier()
        {
            if (!string.IsNullOrEmpty(_adIdentifier))
            {
                return _adIdentifier;
            }

            _adIdentifier = GetAndroidAdvertisingId();
            return _adIdentifier;
        }

        private static string GetAndroidAdvertisingId()
        {
            string advertisingId;
            try
            {
                var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                var client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
                var advertisingIdInfo = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", activity);

                advertisingId = advertisingIdInfo.Call<string>("getId");
            }
            catch (Exception e)
            {
                // The exception message fills the {0} slot of the error format.
                GlobalLogger.Log(ANDROID_ID_ERROR, LogLevelType.Error, e.Message);
                advertisingId = string.Empty;
            }

            return advertisingId;
        }
    }
}
