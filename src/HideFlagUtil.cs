using UnityEngine;

[ExecuteInEditMode]
public class HideFlagUtil : MonoBehaviour
{
    public void SetHideFlags(HideFlags hideFlags, bool includeChildren = false, bool includeParent = true)
    {
        if (includeChildren)
        {
            // The result includes this object's own transform, and includeParent decides whether
            // that one is skipped.
            Transform[] children = GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                if (child == transform && !includeParent)
                {
                    continue;
                }
                
                child.gameObject.hideFlags = hideFlags;
            }
        }
        else
        {
            gameObject.hideFlags = hideFlags;
        }
    }
}
