/*
 * A MonoBehaviour base that adds a delegate form of Invoke and ways to find components or scene
 * objects by interface type rather than by class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MideRel.Misc
{
    public class ExtendedMonoBehaviour : MonoBehaviour
    {
        public void Invoke(Action action, float time)
        {
            // Only the method name reaches Unity's string-based Invoke, which looks it up on this
            // component, so the delegate's target and any captured state are not used.
            Invoke(action.Method.Name, time);
        }

        public TInterface GetInterfaceComponent<TInterface>() where TInterface : class
        {
            return GetComponent(typeof(TInterface)) as TInterface;
        }

        public static List<TInterface> FindObjectsOfInterface<TInterface>() where TInterface : class
        {
            // FindObjectsOfType returns only active objects.
            var monoBehaviours = FindObjectsOfType(typeof(MonoBehaviour));

            var list = new List<TInterface>();
            for (int i = 0; i < monoBehaviours.Length; i++) {
                var theInterface = monoBehaviours[i] as TInterface;
                if (theInterface != null) {
                    list.Add(theInterface);
                }
            }
            return list;
        }
    }
}
