using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Useful when you want your UI to match the Sorting Order of your canvas.
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="ignoreSelf"></param>
        /// <returns></returns>
        public static int GetParentCanvasSortingOrder(this RectTransform rectTransform, bool ignoreSelf = true)
        {
            var parent = ignoreSelf ? rectTransform.parent : rectTransform;

            if (parent == null)
            {
                Debug.LogErrorFormat("Parent is null for {0}", rectTransform.name);
                return 0;
            }

            var canvas = parent.GetComponentInParent<Canvas>();

            if (canvas == null)
            {
                Debug.LogErrorFormat("Tried to get Canvas for {0} but it doesn't exist", rectTransform.name);
                return 0;
            }

            return canvas.sortingOrder;
        }
    }
}
