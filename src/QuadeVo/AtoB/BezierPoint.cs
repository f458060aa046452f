/*
 * A Bezier control point pairs a position with a tangent position. BezierPointInput supplies both
 * from scene transforms.
 */
using System;
using UnityEngine;

namespace QuadeVo.AtoB
{
    [Serializable]
    public class BezierPoint
    {
        public Vector3 Point;
        public Vector3 Tangent;

        public BezierPoint()
        {

        }

        public BezierPoint(Vector3 point, Vector3 tangent)
        {
            Point = point;
            Tangent = tangent;
        }

        /// <summary>
        /// Copies the world positions once, so later transform moves are not reflected. Both
        /// transforms must be assigned or the read fails.
        /// </summary>
        public BezierPoint(BezierPointInput point)
        {
            Point = point.Point.position;
            Tangent = point.Tangent.position;
        }
    }

    [Serializable]
    public class BezierPointInput
    {
        public Transform Point;
        public Transform Tangent;
        public Canvas Canvas;
    }
}
