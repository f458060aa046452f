/*
 * A pooled floating text label. Emit sets the text and start point, shows the object, and tweens
 * it linearly along velocity times lifetime, optionally turning it toward the main camera on each
 * step. Once the tween finishes it returns itself to the pool.
 */
using System.Collections;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.ObjectPool;
using TMPro;
using UnityEngine;

namespace Assets._3rd_Party.MideRel.UI
{
    public class TextParticle : PoolableMonoBehaviour<TextParticle>, IPoolableObject<TextParticle>
    {
        [SerializeField] private TextMeshProUGUI _text;
        public IEnumerator Emit(string text, Vector3 position, 
            Vector3 velocity, float lifeTime, bool billboard)
        {
            _text.text = text;
            transform.position = position;

            var mainCamera = Camera.main;

            gameObject.SetActive(true);

            yield return FastTween.Tween(position, position + velocity * lifeTime, lifeTime, pos =>
            {
                transform.position = pos;
                if (billboard)
                {
                    // LookAt aims the forward axis at the camera captured once when Emit began.
                    transform.LookAt(mainCamera.transform);
                }
            }, TweenEases.EaseType.linear, null);

            Recycle();
        }

        protected override void ResetObject()
        {
        }
    }
}
