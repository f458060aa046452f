/*
 * Starts, clears and fades particle trails. FadeTrail hands a coroutine to a shared helper object.
 * Each frame, that coroutine lowers the trail module's constant lifetime. Once the lifetime drops
 * below zero, it zeroes every particle's remaining lifetime and restores the original lifetime
 * curve so later trails use it again.
 */
using System.Collections;
using MideRel.Utils;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class ParticleSystemExtensions
    {
        private const float TRAIL_DECAY_SPEED = 0.0025f;

        public static void StartTrail(this ParticleSystem self)
        {
            self.Emit(1);
        }

        public static void NullifyAllParticleLifetimes(this ParticleSystem self)
        {
            if (self == null)
                return;

            // The array is sized to the live count, and every particle is written back with a
            // remaining lifetime of 0 so they expire.
            var allParticlesArray = new ParticleSystem.Particle[self.particleCount];
            self.GetParticles(allParticlesArray);

            for (var i = 0; i < self.particleCount; i++)
                allParticlesArray[i].remainingLifetime = 0;

            self.SetParticles(allParticlesArray, allParticlesArray.Length);
        }


        /// <summary>
        /// Decays a particle system's trail renderer. (Note: will NOT destroy particle system!)
        /// </summary>
        /// <param name="self"></param>
        /// <param name="decaySpeed"></param>
        public static void FadeTrail(this ParticleSystem self, float decaySpeed = TRAIL_DECAY_SPEED)
        {
            JBMonoHelper.HelperGameObject.StartCoroutine(FadeTrailCoroutine(self, decaySpeed));
        }

        private static IEnumerator FadeTrailCoroutine(ParticleSystem particleSystem, float decaySpeed)
        {
            if (particleSystem == null)
            {
                yield break;
            }

            var trailsModule = particleSystem.trails;

            if (!trailsModule.enabled)
                yield break;

            var originalLifetime = trailsModule.lifetime;

            // Only the curve's constant value is used as the starting point; the whole original
            // curve is kept for restoring.
            var lifetime = originalLifetime.constant;

            var waitForEndOfFrame = new WaitForEndOfFrame();

            // Counts frames, not seconds, so the fade gets longer as the frame rate drops.
            while (lifetime >= 0.0f)
            {
                // With the default 0.0025, a lifetime of 0.5 takes about 200 frames to fall below
                // zero.
                lifetime -= decaySpeed;

                trailsModule.lifetime = lifetime;
            
                yield return waitForEndOfFrame;
            }

            particleSystem.NullifyAllParticleLifetimes();

            trailsModule.lifetime = originalLifetime;
        }
    }
}
