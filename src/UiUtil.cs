using UnityEngine;

/// <summary>
/// Class specialized in calculation for various ui calculations
/// </summary>
public static class UiUtil
{
    /// <summary>
    /// Check the viewport point 
    /// </summary>
    /// <param name="position"></param>
    /// <returns>True if OnScreen, False if Off Screen</returns>
    public static bool IsScreenPointOnScreen(Vector3 position)
    {
        var viewportPoint = Camera.main.ScreenToViewportPoint(position);
        var isOnScreen = IsOnScreen(viewportPoint);

        return isOnScreen;
    }

    /// <summary>
    /// Checks the viewport point is between 0 and 1
    /// </summary>
    private static bool IsOnScreen(Vector3 position)
    {
        // Strict bounds: a point exactly on an edge counts as off screen.
        return (position.x > 0f && position.x < 1.0f && position.y > 0f && position.y < 1.0f);
    }
}
