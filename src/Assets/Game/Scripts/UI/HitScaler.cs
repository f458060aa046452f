/*
 * Gives an object a short punch effect. Each Hit call snaps it to hitSize times the scale captured
 * in Awake. It then tweens back to that scale over animationTime, using the inspector curve or a
 * sine ease-out.
 */
using UnityEngine;

namespace Assets.Game.Scripts.UI
{
    public class HitScaler : MonoBehaviour
    {
        private Vector3 baseScale;

        [SerializeField] 
        private float animationTime = 0.1f;

        [SerializeField] 
        private float hitSize = 1.1f;

        [SerializeField] 
        private AnimationCurve customCurve;

        [SerializeField] 
        private bool useCustomCurve;

        private AnimationCurve curve;

        private void Awake()
        {
            baseScale = transform.localScale;
        }

        public void Hit(float force = 1f)
        {
            // Cancelling first makes rapid hits restart the punch, so an older tween cannot keep
            // driving the scale.
            LeanTween.cancel(gameObject);

            transform.localScale = baseScale * hitSize;

            if (useCustomCurve)
            {
                LeanTween.scale(gameObject, baseScale, animationTime)
                    .setEase(customCurve);
            }
            else
            {
                LeanTween.scale(gameObject, baseScale, animationTime)
                    .setEase(LeanTweenType.easeOutSine);
            }
        }
    }
}
