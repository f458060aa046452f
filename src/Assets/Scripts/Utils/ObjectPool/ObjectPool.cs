using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils.ObjectPool
{
    public class ObjectPool<TObjectType> where TObjectType : Behaviour, IPoolableObject<TObjectType>
    {
        #region Member Variables

        private TObjectType _adamPrefab;
        private Transform _container;
        private bool _isUiElement;

        private Stack<TObjectType> _instances = new Stack<TObjectType>();

        private int _usedInstanceCount;

        private int _growSize;

        // One pool per prefab, shared by everyone who asks for it.
        private static readonly Dictionary<TObjectType, ObjectPool<TObjectType>> _pools =
            new Dictionary<TObjectType, ObjectPool<TObjectType>>();

        #endregion

        #region Properties

        public int UsedInstanceCount
        {
            get { return _usedInstanceCount; }
        }

        public Transform Container
        {
            get { return _container; }
        }

        #endregion

        #region Constructors

        private ObjectPool()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the prefab's pool, creating it with initialSize inactive instances when it does
        /// not exist. An empty pool creates growSize (at least one) more.
        /// </summary>
        public static ObjectPool<TObjectType> GetOrCreatePool(TObjectType prefab, int initialSize = 0,
            int growSize = 0, bool isUiElement = false)
        {
            if (_pools.TryGetValue(prefab, out var existing))
            {
                return existing;
            }

            var pool = new ObjectPool<TObjectType>
            {
                _adamPrefab = prefab,
                _container = new GameObject("Pool " + prefab.name).transform,
                _isUiElement = isUiElement,
                _growSize = growSize
            };
            pool.CreateInstances(initialSize);
            _pools[prefab] = pool;
            return pool;
        }

        public TObjectType Get()
        {
            if (_instances.Count == 0)
            {
                CreateInstances(Mathf.Max(1, _growSize));
            }

            TObjectType instance = _instances.Pop();
            _usedInstanceCount++;
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>
        /// Destroys the container with every instance and forgets the pool; later recycles are
        /// ignored.
        /// </summary>
        public void Clean()
        {
            if (_pools.TryGetValue(_adamPrefab, out var registered) && registered == this)
            {
                _pools.Remove(_adamPrefab);
            }

            if (_container != null)
            {
                Object.Destroy(_container.gameObject);
            }

            _instances = null;
            _usedInstanceCount = 0;
        }

        /// <summary>
        /// Puts an object back into the inactive pool
        /// </summary>
        public void Recycle(TObjectType toRecycle)
        {
            // Items are neither checked nor deduplicated, so recycling the same object twice
            // pushes it twice and drops the count twice.
            if (_instances == null)
            {
                return;
            }

            _usedInstanceCount--;
            _instances.Push(toRecycle);
        }

        #endregion

        #region Private Methods

        private void CreateInstances(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // UI elements keep their local layout; others keep their world placement.
                var instance = Object.Instantiate(_adamPrefab, _container, !_isUiElement);
                instance.gameObject.SetActive(false);
                instance.Created(this);
                _instances.Push(instance);
            }
        }

        #endregion
    }
}
