using UnityEngine;

namespace QuadeVo.AtoB
{
    public static class AtoBUtils
    {
        /// <summary>
        /// The curve from point A to point B in world space; an input without a tangent uses its
        /// point as tangent.
        /// </summary>
        public static BezierSegment CalculateSegment(BezierPointInput a, BezierPointInput b, Camera camera, float distanceFromCamera)
        {
            return new BezierSegment(
                ToWorld(a.Point, a.Canvas, camera, distanceFromCamera),
                ToWorld(a.Tangent != null ? a.Tangent : a.Point, a.Canvas, camera, distanceFromCamera),
                ToWorld(b.Tangent != null ? b.Tangent : b.Point, b.Canvas, camera, distanceFromCamera),
                ToWorld(b.Point, b.Canvas, camera, distanceFromCamera));
        }

        /// <summary>
        /// A point on a canvas is in screen pixels: it is placed distanceFromCamera in front of
        /// the camera.
        /// </summary>
        private static Vector3 ToWorld(Transform point, Canvas canvas, Camera camera, float distanceFromCamera)
        {
            if (canvas == null)
            {
                return point.position;
            }
            Vector3 screen = point.position;
            screen.z = distanceFromCamera;
            return camera.ScreenToWorldPoint(screen);
        }
    }
}
