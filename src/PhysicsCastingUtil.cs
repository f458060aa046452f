/*
 * Runs overlap queries of four shapes against colliders and draws matching editor gizmos. Cast
 * turns a PhysicsCastData into a concrete query. It offsets the origin forward, drops it to y = 0
 * and dispatches on the shape, with ConeCast narrowing a sphere query by angle.
 * FindNearestCollisionFreeCapsuleCast probes outward on a grid with capsule queries, and
 * DrawGizmos repeats Cast's placement for drawing.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.MideRel.Utils.Physics;
using UnityEngine;

/// <summary>
/// Collection of physics utilities used for checking collisions.
/// </summary>
public static class PhysicsCastingUtil
{
    /// <summary>
    /// The box is flat on the ground plane: size.x is width, size.y is depth, and the height is
    /// fixed at 1.
    /// </summary>
    public static Collider[] BoxCast(Vector3 center, Quaternion rotation, Vector2 size,
        int layerMask = -1)
    {
        // The half extents are (size.x, 1, size.y) times 0.5, so size (2, 4) gives (1, 0.5, 2):
        // the box spans one unit vertically around center.
        if (layerMask == -1)
        {
            return UnityEngine.Physics.OverlapBox(center, new Vector3(size.x, 1, size.y) * .5f, rotation);
        }
        
        return UnityEngine.Physics.OverlapBox(center, new Vector3(size.x, 1, size.y) * .5f, rotation, layerMask);
    }

    /// <summary>
    /// Sweeps the box over zero distance, so forward only orients the sweep, then copies each hit's
    /// collider out in hit order; no hits give an empty array.
    /// </summary>
    private static Collider[] ClientBoxCast(Vector3 center, Quaternion rotation, Vector2 size,
        int layerMask = -1)
    {
        RaycastHit[] raycastHits;

        if (layerMask == -1)
        {
            raycastHits = UnityEngine.Physics.BoxCastAll(center, new Vector3(size.x, 1, size.y) * 0.5f, Vector3.forward,
                rotation, 0);
        }
        else
        {
            raycastHits = UnityEngine.Physics.BoxCastAll(center, new Vector3(size.x, 1, size.y) * 0.5f, Vector3.forward,
                rotation, 0, layerMask);
        }

        if (raycastHits == null || raycastHits.Length == 0)
        {
            return new Collider[0];
        }

        var colliders = new Collider[raycastHits.Length];

        for (var i = 0; i < raycastHits.Length; i++)
        {
            colliders[i] = raycastHits[i].collider;
        }

        return colliders;
    }

    /// <summary>
    /// This is the same zero-distance sweep as the box version, using a sphere of the given radius.
    /// </summary>
    private static Collider[] ClientSphereCast(Vector3 center, float radius, int layerMask = -1)
    {
        RaycastHit[] raycastHits;

        if (layerMask == -1)
        {
            raycastHits = UnityEngine.Physics.SphereCastAll(center, radius, Vector3.forward, 0);
        }
        else
        {
            raycastHits = UnityEngine.Physics.SphereCastAll(center, radius, Vector3.forward, 0, layerMask);
        }

        if (raycastHits == null || raycastHits.Length == 0)
        {
            return new Collider[0];
        }

        var colliders = new Collider[raycastHits.Length];

        for (var i = 0; i < raycastHits.Length; i++)
        {
            colliders[i] = raycastHits[i].collider;
        }

        return colliders;
    }

    /// <summary>
    /// This is the same zero-distance sweep, here for a capsule between point1 and point2.
    /// </summary>
    private static Collider[] ClientCapsuleCast(Vector3 point1, Vector3 point2, float radius,
        int layerMask = -1)
    {
        RaycastHit[] raycastHits;
        if (layerMask == -1)
        {
            raycastHits = UnityEngine.Physics.CapsuleCastAll(point1, point2, radius, Vector3.forward, 0);
        }
        else
        {
            raycastHits = UnityEngine.Physics.CapsuleCastAll(point1, point2, radius, Vector3.forward, 0, layerMask);
        }

        if (raycastHits == null || raycastHits.Length == 0)
        {
            return new Collider[0];
        }

        var colliders = new Collider[raycastHits.Length];

        for (var i = 0; i < raycastHits.Length; i++)
        {
            colliders[i] = raycastHits[i].collider;
        }

        return colliders;
    }

    public static Collider[] SphereCast(Vector3 center, float radius, int layerMask = -1)
    {
        // A mask of -1 sets every layer bit, so the overload without a mask is used; any other
        // value filters by layer bits.
        if (layerMask == -1)
        {
            return UnityEngine.Physics.OverlapSphere(center, radius);
        }

        return UnityEngine.Physics.OverlapSphere(center, radius, layerMask);
    }

    public static Collider[] CapsuleCast(Vector3 center, float height, float radius, int layerMask = -1)
    {
        // The capsule is always vertical in world space: center (0,0,0), height 2 and radius 0.5
        // give end centers at y = -1 and y = 1, with coverage from y = -1.5 to 1.5.
        var point1 = center + height * 0.5f * Vector3.down;
        var point2 = center + height * 0.5f * Vector3.up;

        if (layerMask == -1)
        {
            return UnityEngine.Physics.OverlapCapsule(point1, point2, radius);
        }

        return UnityEngine.Physics.OverlapCapsule(point1, point2, radius, layerMask);
    }

    /// <summary>
    /// Unlike the other casts, this returns null, not an empty array, when the sphere finds
    /// nothing.
    /// </summary>
    public static Collider[] ConeCast(Vector3 origin, Quaternion rotation, float range, float angle,
        int layerMask = -1)
    {
        // perform a spherecast to limit number of entities to check
        var colliders = SphereCast(origin, range, layerMask);

        // none found
        if (colliders == null || colliders.Length == 0)
        {
            return null;
        }

        // An angle of 45 gives minDot ≈ 0.707, 90 gives 0 (the whole front hemisphere), and 180
        // gives -1 (every collider the sphere found).
        var minDot = Mathf.Cos(angle * Mathf.Deg2Rad); // cosine of the cone's half angle

        var forward = rotation * Vector3.forward;

        var inConeColliders = new List<Collider>();

        foreach (var collider in colliders)
        {
            // Direction goes to the collider's transform position, not its nearest surface, so a
            // large collider whose pivot lies outside the cone is dropped even if part of it is
            // inside; a pivot exactly at origin normalizes to zero, scores 0, and is kept only
            // when angle is 90 or more.
            var directionToTarget = (collider.transform.position - origin).normalized;
            // The dot includes height, so targets above or below the forward direction score
            // lower.
            var dot = Vector3.Dot(forward, directionToTarget);

            // if dot is less than the half angle's cosine, target is outside of cone
            if (dot < minDot)
            {
                continue;
            }

            inConeColliders.Add(collider);
        }

        // If the sphere found colliders but none pass, the result is an empty array rather than
        // null.
        return inConeColliders.ToArray();
    }

    public static Collider[] Cast(Vector3 origin, Quaternion rotation,
        PhysicsCastData physicsCastData, int layerMask = -1)
    {
        // The offset follows the full rotation, then y is forced to 0, so every query happens on
        // the ground plane whatever the caller's height.
        origin = origin + rotation * Vector3.forward * physicsCastData.CastDistanceFromOrigin;
        origin.y = 0;

        switch (physicsCastData.Type)
        {
            case PhysicsCastType.Box:
                // Trace: origin (0,5,0) with identity rotation, CastDistanceFromOrigin 1 and
                // BoxSize (2,4) becomes (0,5,1), then (0,0,1), then center (0,0,3), so the box
                // covers z 1 to 5.
                origin = origin + rotation * Vector3.forward * physicsCastData.BoxSize.y * 0.5f; // extend from center
                return BoxCast(origin, rotation, physicsCastData.BoxSize, layerMask);
            case PhysicsCastType.Cone:
                // Callers of Cast must handle a null result for the Cone type as well as an empty
                // array.
                return ConeCast(origin, rotation, physicsCastData.ConeRange, physicsCastData.ConeAngle, layerMask);
            case PhysicsCastType.Sphere:
                return SphereCast(origin, physicsCastData.SphereRadius, layerMask);
            case PhysicsCastType.Capsule:
                return CapsuleCast(origin, physicsCastData.CapsuleHeight, physicsCastData.CapsuleRadius, layerMask);
            default:
                // An unrecognized Type throws instead of returning an empty result.
                throw new ArgumentOutOfRangeException();
        }
    }

    public static Vector3 FindNearestCollisionFreeCapsuleCast(Vector3 origin, float height, float radius,
        int maxRounds, int layerMask)
    {
        // origin is free, return it
        if (CapsuleCast(origin, height, radius, layerMask).Length == 0)
        {
            return origin;
        }

        // Round r tests the eight DirectionMap offsets scaled by r, in map order, and returns the
        // first point whose capsule overlaps nothing; round 1 tries (-1,0,0) first, then (-1,0,1).
        for (var round = 1; round <= maxRounds; round++)
        {
            foreach (var direction in DirectionMap)
            {
                // Diagonal offsets are not normalized, so a diagonal point in round r lies r·√2
                // away, farther than that round's axis points.
                var point = origin + direction * round;

                if (CapsuleCast(point, height, radius, layerMask).Length != 0)
                {
                    continue;
                }

                return point;
            }
        }

        // With maxRounds of 0 or less only origin is tested; on failure the original,
        // still-blocked origin is returned.
        Debug.LogWarningFormat("FindNearestCollisionFreeCapsuleCast failed to find after {0} rounds.", maxRounds);

        return origin;
    }

    /// <summary>
    /// Eight world-space XZ directions, starting at left and going through forward, right and back;
    /// they ignore any rotation.
    /// </summary>
    private static readonly Vector3[] DirectionMap = new[]
    {
        Vector3.left, Vector3.left + Vector3.forward, Vector3.forward, Vector3.right + Vector3.forward, Vector3.right,
        Vector3.right + Vector3.back, Vector3.back, Vector3.left + Vector3.back
    };

    public static void DrawGizmos(Vector3 origin, Quaternion rotation,
        PhysicsCastData physicsCastData, Color color)
    {
        // Unlike Cast, the height isn't flattened to y = 0, so the drawing can sit above the real
        // cast.
        origin = origin + rotation * Vector3.forward * physicsCastData.CastDistanceFromOrigin;

        switch (physicsCastData.Type)
        {
            case PhysicsCastType.Box:
                origin = origin + rotation * Vector3.forward * physicsCastData.BoxSize.y * 0.5f; // extend from center
                // Gizmos.matrix stays set to this transform after the call, so any later Gizmos
                // drawing uses the box's space until the matrix is reset.
                Gizmos.matrix = Matrix4x4.TRS(origin, rotation, Vector3.one); // apply rotation and position
                DrawBoxGizmos(Vector3.zero, physicsCastData.BoxSize, color); // draw at 0, 0, 0 now that we have a matrix
                break;
            case PhysicsCastType.Cone:
                // The cone branch ignores color: the rays use whatever Gizmos.color is current,
                // and the sphere uses a fixed translucent green.
                DrawConeGizmos(origin, rotation, physicsCastData.ConeRange, physicsCastData.ConeAngle);
                break;
            case PhysicsCastType.Sphere:
                DrawSphereGizmos(origin, physicsCastData.SphereRadius, color);
                break;
            case PhysicsCastType.Capsule:
                // Only the two end spheres are drawn, at the same vertical offsets CapsuleCast
                // uses.
                DrawSphereGizmos(origin + physicsCastData.CapsuleHeight * 0.5f * Vector3.down, physicsCastData.CapsuleRadius, color);
                DrawSphereGizmos(origin + physicsCastData.CapsuleHeight * 0.5f * Vector3.up, physicsCastData.CapsuleRadius, color);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static void DrawConeGizmos(Vector3 origin, Quaternion rotation, float range, float angle)
    {
        var forward = rotation * Vector3.forward;
        // The two edge rays are drawn at ±angle, the half angle that ConeCast tests.
        var leftRotation = Quaternion.AngleAxis(-angle, Vector3.up);
        var rightRotation = Quaternion.AngleAxis(angle, Vector3.up);

        // Rotation is about world up, so the edge rays lie in the horizontal plane when forward is
        // level; an angle of 30 puts them 30 degrees to either side.
        var leftDirection = leftRotation * forward;
        var rightDirection = rightRotation * forward;

        Gizmos.DrawRay(origin, leftDirection * range); // left ray
        Gizmos.DrawRay(origin, rightDirection * range); // right ray


        // This sets Gizmos.color only after the rays are drawn, so the rays do not take on this
        // green.
        DrawSphereGizmos(origin, range, new Color(0, 1, 0, .5f));
    }

    public static void DrawBoxGizmos(Vector3 center, Vector2 size, Color color)
    {
        Gizmos.color = color;
        // Height is fixed at 1 to match BoxCast.
        Gizmos.DrawCube(center, new Vector3(size.x, 1, size.y));
    }

    public static void DrawSphereGizmos(Vector3 center, float radius, Color color)
    {
        Gizmos.color = color;
        // Draws a solid sphere, not a wireframe.
        Gizmos.DrawSphere(center, radius);
    }
}
