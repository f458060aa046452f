using System.Collections.Generic;
using Assets.Scripts.Interfaces;
using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils
{
    /// <summary>
    /// A ResourceManager class for ScriptableObjects (easiest to create ResourceManagers for datum).
    /// </summary>
    /// <typeparam name="TType">The key type of the manager</typeparam>
    /// <typeparam name="TConcrete">The ScriptableObject prefab type that the data manager will store</typeparam>
    public class ScriptableObjectResourceManager<TType, TConcrete> where TConcrete : ScriptableObject, IResource<TType>
    {
        private readonly Dictionary<TType, TConcrete> _prefabs;

        /// <summary>
        /// If no assets are found under this Resources path, every lookup gives null.
        /// </summary>
        public ScriptableObjectResourceManager(string resourceDirectory)
        {
            var resources = Resources.LoadAll<TConcrete>(resourceDirectory);

            if (resources == null || resources.Length == 0)
            {
                Debug.LogErrorFormat
                (
                    "ResourceManager: No concrete prefabs of type '{0}' found in directory '{1}'.",
                    typeof(TConcrete),
                    resourceDirectory
                );
                return;
            }

            _prefabs = new Dictionary<TType, TConcrete>(resources.Length);
            foreach (var prefab in resources)
            {
                if (_prefabs.ContainsKey(prefab.Type))
                {
                    Debug.LogError(GetType() + " already has key of type " + prefab.Type);
                    continue;
                }
                _prefabs.Add(prefab.Type, prefab);
            }
        }

        public TConcrete GetData(TType type)
        {
            return _prefabs != null && _prefabs.TryGetValue(type, out var prefab) ? prefab : null;
        }
    }
}
