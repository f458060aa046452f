/*
 * Shifts the render queue of this object's renderer material by a serialized amount once in Awake,
 * then removes itself; a zero amount, no renderer or no material removes it with no change.
 */
using UnityEngine;

public class RenderQueueModifier : MonoBehaviour
{
    [SerializeField]
    [Tooltip ("Amount to change render queue of material")]
    int _modifier;

    private void Awake ()
    {
        if (_modifier == 0)
        {
            Destroy (this);
            return;
        }

        var renderer = GetComponent<Renderer> ();

        if (renderer == null)
        {
            Destroy (this);
            return;
        }

        // Reading renderer.material gives this renderer its own material instance, so the shared
        // material is untouched.
        var material = renderer.material;

        if (material == null)
        {
            Destroy (this);
            return;
        }

        material.renderQueue += _modifier;
        Destroy (this);
    }
}
