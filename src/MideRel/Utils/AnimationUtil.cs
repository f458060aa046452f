using System;
using System.Collections;

namespace MideRel.Utils
{
    public static class AnimationUtil
    {
        /// <summary>
        /// Plays animation coroutine method which returns IEnumerator when onboarding call requested animation.
        /// <para>example:</para>
        /// <code>
        /// yield return StartCoroutine(animation.Play(Const.ANIMATION_COW, isReversed: true, 
        ///                            animationSpeed: 2.5f,
        ///                            animationCompleteCallback: () => ...));
        /// 
        /// animation.Play(Const.ANIMATION_COW); // if the caller doesn't need to wait or invokes along the way.
        /// </code>
        /// </summary>
        /// <param name="animation"></param>
        /// <param name="animationName">name of the animation clip</param>      
        /// <param name="isReversed">indicate direction of the animation clip</param>
        /// <param name="animationSpeed">allows control of speed on callee.</param>
        /// <param name="animationCompleteCallback">action to perform at the end of the animation clip callback</param>
        /// <returns></returns>
        public static IEnumerator Play(
            this UnityEngine.Animation animation
            , string animationName
            , bool isReversed = false
            , float animationSpeed = 1
            , Action animationCompleteCallback = null)
        {
            // Throws NullReferenceException if no clip named animationName is on the component.
            var animationState = animation[animationName];
            animationState.speed = (isReversed ? -1 : 1) * animationSpeed;
            animationState.time = isReversed ? animationState.length : 0;

            animation.Play(animationName);

            // Without a callback the coroutine ends at once, so yielding on it does not wait.
            if (animationCompleteCallback == null)
            {
                yield break;
            }

            // Scaled wait, so Time.timeScale stretches or shrinks it.
            yield return new UnityEngine.WaitForSeconds(animationState.length / animationSpeed);
            animationCompleteCallback();
        }
    }
}
