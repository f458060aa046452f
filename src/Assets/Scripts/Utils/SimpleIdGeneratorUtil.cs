using System.Threading;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class SimpleIdGeneratorUtil
    {
        private static int _currentId;
        
        /// <summary>
        /// A plain increment, so the first id is 1. Both methods share one counter.
        /// </summary>
        public static int GenerateId()
        {
            _currentId++;
            return _currentId;
        }
        
        /// <summary>
        /// Interlocked gives concurrent callers distinct ids.
        /// </summary>
        public static int GenerateIdThreadSafe()
        {
            return Interlocked.Increment(ref _currentId);
        }
    }
}
