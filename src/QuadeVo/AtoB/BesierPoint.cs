using System;
using UnityEngine;

namespace QuadeVo.AtoB
{
    [Serializable]
    public class BesierPoint
    {
        public Vector3 Point;
        public Vector3 Tangent;

        public BesierPoint()
        {

        }

        public BesierPoint(Vector3 point, Vector3 tangent)
        {
            Point = point;
            Tangent = tangent;
        }

        /// <summary>
        /// Copies world positions once; later moves of the source transforms are not followed.
        /// </summary>
        public BesierPoint(BesierPointInput point)
        {
            // Both transforms must be assigned or this throws.
            Point = point.Point.position;
            Tangent = point.Tangent.position;
        }
    }

    [Serializable]
    public class BesierPointInput
    {
        public Transform Point;
        public Transform Tangent;
        public Canvas Canvas;
    }
}
