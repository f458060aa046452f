using MideRel.Misc;
using UnityEngine;

public static class MouseHelper
{
    private static int _lastFrame;
    private static int _lastMask;
    private static Camera _lastCamera;
    private static Vector3 _lastRaycast;

    public static Vector3 GetMouseRaycastPoint(int specificMask, out GameObject collidedObject, bool getWorldPoint = true)
    {
        return GetMouseRaycastPoint(specificMask, out collidedObject, Camera.main, getWorldPoint);
    }

    public static Vector3 GetMouseRaycastPoint(int specificMask, out GameObject collidedObject, Camera camera, bool getWorldPoint = true)
    {
        collidedObject = null;
        RaycastHit hit;
        // A miss returns zero with collidedObject null. Check collidedObject to tell a miss from a
        // hit at the origin.
        if (!Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, specificMask))
            return Vector3.zero;

        collidedObject = hit.collider.gameObject;
        // Local mode gives the point in hit.transform's space, which is the rigidbody's transform
        // when the collider has one.
        return getWorldPoint ? hit.point : hit.transform.InverseTransformPoint(hit.point);
    }

    /// <summary>
    /// Fires a raycast and returns the game object it hits
    /// </summary>
    /// <param name="specificMask"></param>
    /// <returns></returns>
    public static GameObject GetMouseRaycastHitGameObject(int specificMask = -1)
    {
        return GetRaycastHitGameObject(Input.mousePosition, specificMask);
    }

    /// <summary>
    /// Fires a raycast and returns the game object it hits
    /// </summary>
    /// <param name="specificMask"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public static GameObject GetMouseRaycastHitGameObject(Camera camera, int specificMask = -1)
    {
        return GetRaycastHitGameObject(Input.mousePosition, camera, specificMask);
    }

    /// <summary>
    /// Fires a raycast and returns the game object it hits
    /// </summary>
    /// <param name="position"></param>
    /// <param name="specificMask"></param>
    /// <returns></returns>
    public static GameObject GetRaycastHitGameObject(Vector3 position, int specificMask = -1)
    {
        return GetRaycastHitGameObject(position, Camera.main, specificMask);
    }

    /// <summary>
    /// Fires a raycast and returns the game object it hits
    /// </summary>
    /// <param name="position"></param>
    /// <param name="camera"></param>
    /// <param name="specificMask"></param>
    /// <returns></returns>
    public static GameObject GetRaycastHitGameObject(Vector3 position, Camera camera, int specificMask = -1)
    {
        RaycastHit hit;
        // -1 uses the overload without a mask, whose DefaultRaycastLayers skip Ignore Raycast.
        // Passing -1 as a mask would include that layer.
        if (specificMask == -1)
        {
            return !Physics.Raycast(camera.ScreenPointToRay(position), out hit, Mathf.Infinity) ? null : hit.collider.gameObject;
        }
        return !Physics.Raycast(camera.ScreenPointToRay(position), out hit, Mathf.Infinity, specificMask) ? null : hit.collider.gameObject;
    }

    /// <summary>
    /// Fires a raycast from the mouse position and returns the hit point
    /// </summary>
    /// <param name="specificMask">If a mask is specified it will only cast for that mask</param>
    /// <returns></returns>
    public static Vector3 GetMouseRaycastPoint(int specificMask = -1)
    {
        return GetMouseRaycastPoint(Camera.main, specificMask);
    }

    /// <summary>
    /// Fires a raycast from the mouse position and returns the hit point
    /// </summary>
    /// <param name="specificMask">If a mask is specified it will only cast for that mask</param>
    /// <returns></returns>
    public static  Vector3 GetMouseRaycastPoint(Camera camera, int specificMask = -1)
    {
        if (_lastFrame == Time.frameCount && _lastMask == specificMask && _lastCamera == camera)
        {
            // Return last raycast hit if this function is called again in the same frame
            return _lastRaycast;
        }

        RaycastHit hit;
        // A miss returns zero without writing the cache, so the next call in the same frame casts
        // again.
        if (specificMask == -1)
        {
            if (!Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                return Vector3.zero;
        }
        else
        {
            if (!Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, specificMask))
                return Vector3.zero;
        }

        // Cache so that this function won't need to calculate again this same frame
        _lastFrame = Time.frameCount;
        _lastMask = specificMask;
        _lastCamera = camera;
        _lastRaycast = hit.point;
        return hit.point;
    }
}
