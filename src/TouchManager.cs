using UnityEngine;

/// <summary>
/// Provides an interface for touches on any platform, including desktop (in which case it'll use keyboard and the mouse as input)
/// </summary>
public class TouchManager : MonoBehaviour
{
    public static TouchManager Instance { get; protected set; }

    private void Awake()
    {
        if (Instance != null)
        {
            // Removes only the duplicate component, not its GameObject.
            Destroy(this);
            return;
        }

        Instance = this;
    }
    

    public Touch[] GetTouches()
    {
        // Input.touches builds a new array on each call.
        return Input.touches;
    }

	private void Update()
    {
    }
}
