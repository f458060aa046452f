using UnityEngine;

namespace Assets.Scripts.Utils {
    public static class Vector2Extensions {
        /// <summary>
        /// Converts the V2 into a V3
        /// </summary>
        public static Vector3 ToVector3(this Vector2 vector2)
        {
            // Maps 2D onto the horizontal plane: y becomes z, e.g. (2, 5) -> (2, 0, 5).
            return new Vector3(vector2.x, 0f, vector2.y);
        }

        public static Vector2 ClampValues(this Vector2 vector2, float max) {
            // Upper bound only; negative components pass through unchanged.
            return new Vector2(Mathf.Min(vector2.x, max), Mathf.Min(vector2.y, max));
        }

        public static Vector2 ToVector2(this Vector3 vector3) {
            // Inverse of ToVector3: the height (y) is dropped.
            return new Vector2(vector3.x, vector3.z);
        }

        /// <summary>
        /// Returns the angle with sign of a vector as a short
        /// </summary>
        /// <returns></returns>
        public static short AsShortAngle(this Vector3 directionVector) {
            if (directionVector.sqrMagnitude == 0)
            {
                return short.MaxValue; // Error, something wrong, direction vector is 0. Inadmisible
            }

            // The angle from +z is 0..180 and the sign comes from x, e.g. (1,0,0) -> 90 and
            // (-1,0,0) -> -90.
            var shortAngle = (short)Mathf.RoundToInt(Vector3.Angle(Vector3.forward, directionVector));

            if (directionVector.x < 0)
            {
                shortAngle = (short)(-shortAngle);
            }

            return shortAngle;
        }

        public static short AsShortAngle(this Vector2 directionVector) {
            if (directionVector.sqrMagnitude == 0) {
                return short.MaxValue; // Error, something wrong, direction vector is 0. Inadmisible
            }

            // Same scheme measured from +y, e.g. (0,-1) -> 180.
            var shortAngle = (short)Mathf.RoundToInt(Vector2.Angle(Vector2.up, directionVector));

            if (directionVector.x < 0) {
                shortAngle = (short)(-shortAngle);
            }

            return shortAngle;
        }

    } 
}
