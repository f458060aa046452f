/*
 * Loads every prefab of a component type from one Resources folder at construction and indexes
 * them by their Type key. GetPrefab looks up a loaded prefab and Instantiate clones it. Both
 * return null when the key is unknown or nothing was loaded.
 */
using System.Collections.Generic;
using Assets.Scripts.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public class ResourceManager<TType, TConcrete> where TConcrete : MonoBehaviour, IResource<TType>
    {
        readonly Dictionary<TType, TConcrete> _prefabs;

        public ResourceManager(string resourceDirectory)
        {
            var resources = Resources.LoadAll<TConcrete>(resourceDirectory);
            if (resources == null || resources.Length == 0)
            {
                Debug.LogErrorFormat("ResourceManager: No concrete prefabs of type '{0}' found in directory '{1}'.",
                    typeof(TConcrete), resourceDirectory);
                // Returning here leaves _prefabs null, so every later lookup returns null instead
                // of throwing.
                return;
            }

            _prefabs = new Dictionary<TType, TConcrete>(resources.Length);
            foreach (var resource in resources)
            {
                if (_prefabs.ContainsKey(resource.Type))
                {
                    Debug.LogError(GetType() + " already has key of type " + resource.Type);
                    // On a duplicate key the first loaded prefab wins, and later ones are only
                    // logged.
                    continue;
                }

                _prefabs.Add(resource.Type, resource);
            }
        }

        public TConcrete Instantiate(TType type)
        {
            // This guard keeps a null key from reaching Dictionary.TryGetValue, which rejects null
            // keys.
            if (type == null)
            {
                return null;
            }

            var prefab = GetPrefab(type);

            if (!prefab)
            {
                return null;
            }

            return Object.Instantiate(prefab);
        }

        public TConcrete GetPrefab(TType type)
        {
            return _prefabs != null && _prefabs.TryGetValue(type, out var output) ? output : null;
        }
    }
}
