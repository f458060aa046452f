/*
 * Base for pooled components. The pool records itself on each instance through Created. Recycle
 * deactivates the object, lets the subclass clear its state in ResetObject, then hands the object
 * back to that pool.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public abstract class PoolableMonoBehaviour<TObjectType> : MonoBehaviour, ObjectPool.IPoolableObject<TObjectType>
        where TObjectType : PoolableMonoBehaviour<TObjectType>
    {
        protected ObjectPool.ObjectPool<TObjectType> _ownerPool;

        public void Created(ObjectPool.ObjectPool<TObjectType> pool)
        {
            _ownerPool = pool;
        }

        public void Recycle()
        {
            // An instance that was never created by a pool has nowhere to return, so it is
            // destroyed.
            if (_ownerPool == null)
            {
                Debug.LogWarning("No owner pool found, destroying instead");
                Destroy(gameObject);
                return;
            }

            gameObject.SetActive(false);
            ResetObject();
            _ownerPool.Recycle((TObjectType) this);
        }

        protected abstract void ResetObject();
    }
}
