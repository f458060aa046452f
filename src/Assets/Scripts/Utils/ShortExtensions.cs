/*
 * Turns a short angle in degrees about the Y axis into a horizontal direction; short.MaxValue
 * gives a zero vector.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class ShortExtensions
    {
        public static Vector3 AngleAsDirection(this short angle)
        {
            Vector3 direction = Vector3.zero;
            if (angle != short.MaxValue)
            {
                // For example, 90 turns forward to about (1, 0, 0).
                direction = Quaternion.AngleAxis(angle, Vector3.up)*Vector3.forward;
            }

            return direction;
        }
    }
}
