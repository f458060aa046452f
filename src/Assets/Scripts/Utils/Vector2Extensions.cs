using UnityEngine;

namespace Assets.Scripts.Utils {
    public static class Vector2Extensions {
        /// <summary>
        /// Converts the V2 into a V3
        /// </summary>
        public static Vector3 ToVector3(this Vector2 vector2)
        {
            // Maps 2D onto the horizontal plane: y becomes z.
            return new Vector3(vector2.x, 0f, vector2.y);
        }

        public static Vector2 ClampValues(this Vector2 vector2, float max) {
            // Upper bound only; negative components pass through unchanged.
            return new Vector2(Mathf.Min(vector2.x, max), Mathf.Min(vector2.y, max));
        }

        public static Vector2 ToVector2(this Vector3 vector3) {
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

            // The angle from +z is 0..180 and the sign comes from x.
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

            // Same scheme measured from +y.
            var shortAngle = (short)Mathf.RoundToInt(Vector2.Angle(Vector2.up, directionVector));

            if (directionVector.x < 0) {
                shortAngle = (short)(-shortAngle);
            }

            return shortAngle;
        }

    } 
}
