/*
 * Holds inspector-set shape settings for one overlap query. Type selects the shape, and only the
 * fields for that shape are read by PhysicsCastingUtil.Cast and DrawGizmos. CastDistanceFromOrigin
 * first shifts the shape forward along the caller's rotation.
 */
using UnityEngine;

namespace Assets.Plugins.MideRel.Utils.Physics
{
    public class PhysicsCastData : MonoBehaviour
    {
        [SerializeField]
        private PhysicsCastType _type;

        [SerializeField]
        private float _coneRange;

        /// <summary>
        /// This is a half angle in degrees: ConeCast keeps targets within this angle of forward, so
        /// 45 gives a cone 90 degrees wide.
        /// </summary>
        [SerializeField]
        private float _coneAngle;

        /// <summary>
        /// x is width and y is forward depth; Cast moves the box forward by half of y so its near
        /// face sits at the offset origin.
        /// </summary>
        [SerializeField]
        private Vector2 _boxSize;

        [SerializeField]
        private float _sphereRadius;

        [SerializeField]
        private float _capsuleRadius;

        /// <summary>
        /// This is the distance between the two end-sphere centers, so the full vertical extent is
        /// height plus twice the radius: height 2 with radius 0.5 spans 3 units.
        /// </summary>
        [SerializeField]
        private float _capsuleHeight;

        [SerializeField]
        private float _castDistanceFromOrigin;

        public float CastDistanceFromOrigin
        {
            get { return _castDistanceFromOrigin; }
        }

        public PhysicsCastType Type
        {
            get { return _type; }
        }

        public float ConeRange
        {
            get { return _coneRange; }
        }

        public float ConeAngle
        {
            get { return _coneAngle; }
        }

        public Vector2 BoxSize
        {
            get { return _boxSize; }
        }

        public float SphereRadius
        {
            get { return _sphereRadius; }
        }

        public float CapsuleRadius
        {
            get { return _capsuleRadius; }
        }

        public float CapsuleHeight
        {
            get { return _capsuleHeight; }
        }

        /// <summary>
        /// Box uses its depth (y), since a box cast reaches forward by that much. The upright
        /// capsule reaches out by its radius.
        /// </summary>
        public float ActualRange
        {
            get
            {
                // CastDistanceFromOrigin is not included; a Box with BoxSize (2, 3) reports 3, and
                // an unknown Type throws.
                switch (Type)
                {
                    case PhysicsCastType.Box:
                        return BoxSize.y;
                    case PhysicsCastType.Cone:
                        return ConeRange;
                    case PhysicsCastType.Sphere:
                        return SphereRadius;
                    case PhysicsCastType.Capsule:
                        return CapsuleRadius;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }
}
