/*
 * Keeps a UI element over a world-space transform. Follow stores the target and a pixel offset and
 * then initializes the canvas, after which each Update projects the target to screen space and
 * moves this object there. Visibility comes from a CanvasGroup's alpha, and IsInScreen fires when
 * the on-screen state changes and once at initialization. Subclasses extend it through the virtual
 * position, visibility and destroy hooks.
 */
using System;
using UnityEngine;

/// <summary>
/// A base class to follow a transform that is not on the UI
/// </summary>
public class CanvasFollowWorldObject : MonoBehaviour
{
    #region Cache

    private bool _lastOnScreenState;
    private Transform _transform;
    private Camera _camera;

    #endregion

    #region Protected and Private Properties

    protected CanvasGroup CanvasGroup { get; private set; }
    protected Transform TargetTransform { get; private set; }
    protected Vector3 ScreenBoundsOffset { get; private set; }
    public event Action<bool> IsInScreen;
    public event Action<CanvasFollowWorldObject> Destroyed; 

    #endregion

    #region Public members

    public bool LastOnScreenState { get { return _lastOnScreenState; } }

    #endregion

    #region Mono methods

    protected void OnDestroy()
    {
        InternalOnDestroy();
        Destroyed.SafeInvoke(this);
        Destroyed = null;
    }

    protected void Update()
    {
        // Update does nothing until Follow has set a target and initialization has fetched the
        // camera.
        if (TargetTransform == null || _camera == null)
        {
            return;
        }

        FollowTarget();
        // Culling tests this object's position after it has moved, so it must run after
        // FollowTarget.
        HandleUiCulling(false);
    }

    #endregion

    #region Protected methods

    protected virtual void InitializeCanvas()
    {
        CanvasGroup = GetComponent<CanvasGroup>();
        _transform = transform;
        _camera = Camera.main;

        // Passing true applies visibility and raises the event even when the state equals the
        // default false.
        HandleUiCulling(true);
    }

    protected virtual Vector3 GetFollowPosition()
    {
        var screenPoint = _camera.WorldToScreenPoint(TargetTransform.position);
        // The offset is in pixels.
        return screenPoint + ScreenBoundsOffset;
    }

    protected virtual void SetVisibility(bool isVisible)
    {
        if (CanvasGroup == null)
        {
            return;
        }

        CanvasGroup.alpha = (isVisible ? 1 : 0);
    }

    protected virtual void InternalOnDestroy()
    {
    }

    #endregion

    #region Public methods

    public void Follow(Transform transform, Vector3 screenBoundsOffset = default(Vector3))
    {
        TargetTransform = transform;
        ScreenBoundsOffset = screenBoundsOffset;

        InitializeCanvas();
    }

    #endregion

    #region Private methods

    private void FollowTarget()
    {
        _transform.position = GetFollowPosition();
    }

    private void HandleUiCulling(bool isFirstTime = false)
    {
        var isOnScreen = UiUtil.IsScreenPointOnScreen(_transform.position);

        if (isOnScreen == _lastOnScreenState && isFirstTime == false)
            return;

        SetVisibility(isOnScreen);

        IsInScreen.SafeInvoke(isOnScreen);
        _lastOnScreenState = isOnScreen;
    }

    #endregion
}
