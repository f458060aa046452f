using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils.ObjectPool
{
    /// <summary>
    /// Holds inactive instances on a stack and keeps count of how many are in use.
    /// </summary>
    public class ObjectPool<TObjectType> where TObjectType : Behaviour, IPoolableObject<TObjectType>
    {
        #region Member Variables

        private TObjectType _adamPrefab;
        private Transform _container;
        private bool _isUiElement;

        private Stack<TObjectType> _instances = new Stack<TObjectType>();

        private int _usedInstanceCount;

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
    }
}
