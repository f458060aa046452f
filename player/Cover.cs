using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ColorGarden.Play
{
    // A panel that takes the pointer, as a raycast target does in Unity, from what is drawn before
    // it: the whole screen, or only the parts it lies over (a lock over the tiles). An image cover
    // takes it only while its image is enabled (the popup shade).
    public class Cover : MonoBehaviour
    {
        [SerializeField] private Transform[] _over;

        public static void Lay(Component panel, params Transform[] over)
        {
            panel.gameObject.AddComponent<Cover>()._over = over;
        }

        public bool Covers(Transform target)
        {
            Image image = GetComponent<Image>();
            return (image == null || image.enabled) && (_over.Length == 0 || _over.Any(target.IsChildOf));
        }
    }
}
