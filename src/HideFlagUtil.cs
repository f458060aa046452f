/*
 * Sets editor hide flags on this object alone, or on it and its descendants, optionally leaving
 * this object out.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HideFlagUtil : MonoBehaviour
{
    /// <summary>
    /// When includeChildren is false, includeSelf is ignored and only this object changes.
    /// </summary>
    public void SetHideFlags(HideFlags hideFlags, bool includeChildren = false, bool includeSelf = true)
    {
        if (includeChildren)
        {
            // The result includes this object's own transform.
            Transform[] children = GetComponentsInChildren<Transform>();
            // Inactive descendants are skipped, because GetComponentsInChildren is called without
            // includeInactive.
            foreach (Transform child in children)
            {
                if (child == transform && !includeSelf)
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
