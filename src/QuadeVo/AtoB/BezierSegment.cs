using UnityEngine;

namespace QuadeVo.AtoB
{
    /// <summary>
    /// A cubic Bezier curve from Start to End, bent by the two tangent points.
    /// </summary>
    public class BezierSegment
    {
        public Vector3 Start;
        public Vector3 StartTangent;
        public Vector3 EndTangent;
        public Vector3 End;

        public BezierSegment(Vector3 start, Vector3 startTangent, Vector3 endTangent, Vector3 end)
        {
            Start = start;
            StartTangent = startTangent;
            EndTangent = endTangent;
            End = end;
        }

        public Vector3 Evaluate(float t)
        {
            float u = 1f - t;
            return u * u * u * Start + 3f * u * u * t * StartTangent + 3f * u * t * t * EndTangent + t * t * t * End;
        }
    }
}
