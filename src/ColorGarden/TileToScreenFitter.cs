/*
 * Scales this object once at start from the screen's width-to-height ratio, interpolating linearly
 * between three reference aspects and their scales.
 */
using UnityEngine;

namespace ColorGarden
{
    public class TileToScreenFitter : MonoBehaviour
    {
        private const float FIT_ASPECT = 0.5625f;
        private const float IOSX_ASPECT = 0.46125463f;
        private const float IPAD_ASPECT = 0.75f;

        private const float FIT_SCALE = 0.47f;
        private const float IOSX_SCALE = 0.39f;
        private const float IPAD_SCALE = 0.65f;
        
        private void Start()
        {
            var aspect = (float)Screen.width / Screen.height;
            if (aspect <= FIT_ASPECT)
            {
                // Unclamped, so aspects narrower than IOSX_ASPECT keep shrinking.
                var iphoneDiff = FIT_ASPECT - aspect;
                var iphoneLength = FIT_ASPECT - IOSX_ASPECT;
                // Example: an aspect of 0.46125463 gives t = 1, so the scale is 0.39. The exact
                // 0.5625 aspect lands here with t = 0, giving 0.47.
                var factor = Mathf.LerpUnclamped(FIT_SCALE, IOSX_SCALE, iphoneDiff / iphoneLength);
                transform.localScale = Vector3.one * factor;
                return;
            }

            //ipad
            var ipadDiff = aspect - FIT_ASPECT;
            var ipadLength = IPAD_ASPECT - FIT_ASPECT;
            // Unclamped, so aspects wider than 0.75 keep growing. Example: an aspect of 0.6 gives
            // t = 0.0375 / 0.1875 = 0.2, so the scale is 0.47 + 0.2 × 0.18 = 0.506.
            var ipadFactor = Mathf.LerpUnclamped(FIT_SCALE, IPAD_SCALE, ipadDiff / ipadLength);
            transform.localScale = Vector3.one * ipadFactor;
        }
    }
}
