/*
 * Hands out increasing ids from one shared counter, starting at 1; only GenerateIdThreadSafe
 * increments it atomically.
 */
using System.Threading;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class SimpleIdGeneratorUtil
    {
        private static int _currentId;
        
        public static int GenerateId()
        {
            _currentId++;
            return _currentId;
        }
        
        public static int GenerateIdThreadSafe()
        {
            return Interlocked.Increment(ref _currentId);
        }
    }
}
