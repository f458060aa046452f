/*
 * Plays one audio clip at a world position from a pooled object, then returns the object to its
 * pool. PlayOneShot places the object, sets volume and pitch and starts a coroutine that plays the
 * clip and waits out its length. ResetObject stops the sound and any pending wait when the object
 * is recycled.
 */
using System.Collections;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Sound
{
    [RequireComponent(typeof(AudioSource))]
    public class OneShotAudioSource : PoolableMonoBehaviour<OneShotAudioSource>
    {
        public AudioSource AudioSource { get; private set; }

        private void Awake()
        {
            AudioSource = GetComponent<AudioSource>();
        }

        public void PlayOneShot(AudioClip clip, Vector3 position, float volume, float pitch)
        {
            if (clip == null)
            {
                return;
            }

            transform.position = position;
            AudioSource.volume = volume;
            AudioSource.pitch = pitch;

            StartCoroutine(PlayOneShotInternal(clip));
        }

        private IEnumerator PlayOneShotInternal(AudioClip clip)
        {
            AudioSource.clip = clip;
            AudioSource.Play();
            // The pitch scales the playing time.
            yield return new WaitForSeconds(clip.length / Mathf.Abs(AudioSource.pitch));
            // Runs after clip.length / |pitch| seconds; for example, a 2-second clip at pitch 0.5
            // waits 4 seconds before the object goes back to the pool.
            Recycle();
        }

        protected override void ResetObject()
        {
            AudioSource.Stop();
            StopAllCoroutines();
        }
    }
}
