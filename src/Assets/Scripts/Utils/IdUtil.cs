/*
 * Returns a client identifier: in the editor, a prefix plus a random number drawn once when the
 * class is first used; elsewhere, the device's unique identifier.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class IdUtil
    {
        private static readonly int randomNumber;

        static IdUtil()
        {
            randomNumber = Random.Range(100000, 1000000000);
        }

        public static string GetClientId()
        {
            if (Application.isEditor)
                return "editor" + randomNumber;

            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
