/*
 * Stores booleans as integers in PlayerPrefs and wraps one fixed key with a typed getter and
 * setter built on those helpers.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class PlayerPrefUtil
    {
        /*****************************************************************/
        // PLAYERPREFS KEYS
        /*****************************************************************/
        private const string WAS_LOGGED_IN_TO_FACEBOOK = "WasLoggedInToFacebook";

        /*****************************************************************/
        // BOOLEAN
        /*****************************************************************/
        public static bool GetBoolean(string key, bool defaultValue)
        {
            // Only a stored 1 reads as true; any other stored integer, such as 2, reads as false,
            // and an unset key falls back to defaultValue.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBoolean(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            // Each write is flushed to disk right away rather than waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }

        /*****************************************************************/
        // SPECIFIC FIELDS
        /*****************************************************************/
        public static void SetWasLoggedInToFacebook(bool isLoggedIn)
        {
            SetBoolean(WAS_LOGGED_IN_TO_FACEBOOK, isLoggedIn);
        }

        public static bool GetWasLoggedInToFacebook()
        {
            // An unset key reads as false.
            return GetBoolean(WAS_LOGGED_IN_TO_FACEBOOK, false);
        }
    }
}
