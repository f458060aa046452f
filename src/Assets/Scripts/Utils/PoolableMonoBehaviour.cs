using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// This base class lets an instance return itself to the pool that created it.
    /// </summary>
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
            // An instance that was never created by a pool is destroyed instead of being kept.
            if (_ownerPool == null)
            {
                Debug.LogWarning("No owner pool found, destroying instead");
                Destroy(gameObject);
                return;
            }

            // The object is turned off and reset before it goes back into the pool, so anything
            // taken from the pool is always inactive and clean.
            gameObject.SetActive(false);
            ResetObject();
            _ownerPool.Recycle((TObjectType) this);
        }

        protected abstract void ResetObject();
    }
}
