/*
 * Intersects two infinite lines, each given by two points, and tests whether two directions point
 * roughly the same way.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class GeometryUtils
    {
        public static Vector2? GetLineIntersectionPoint(Vector2 point1Start, Vector2 point1End, Vector2 point2Start,
            Vector2 point2End)
        {
            // First line
            float a1 = point1End.y - point1Start.y;
            float b1 = point1Start.x - point1End.x;
            // Each line is written as a*x + b*y = c; for example, (0,0) to (1,1) gives a=1, b=-1,
            // c=0.
            float c1 = a1 * point1Start.x + b1 * point1Start.y;

            // Second line
            float a2 = point2End.y - point2Start.y;
            float b2 = point2Start.x - point2End.x;
            float c2 = a2 * point2Start.x + b2 * point2Start.y;

            float determinant = a1 * b2 - a2 * b1;

            // A zero determinant means the lines are parallel or identical, so there is no single
            // point. The lines are unbounded, so a returned point may lie outside either pair of
            // points.
            if (determinant == 0) return null;

            float x = (b2 * c1 - b1 * c2) / determinant;
            float y = (a1 * c2 - a2 * c1) / determinant;

            return new Vector2(x, y);
        }

        public static bool IsFacingDirection(Vector2 directionA, Vector2 directionB)
        {
            var dot = Vector2.Dot(directionA, directionB);
            // A positive dot product means the angle is under 90 degrees; perpendicular or zero
            // vectors count as not facing.
            return dot > 0;
        }
    }
}
