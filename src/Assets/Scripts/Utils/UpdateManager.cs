/*
 * Relays the tick of a sibling PreUpdateManager component as its own OnPreUpdate event, so custom
 * logic can subscribe to an ordered step, and clears all subscribers when the singleton is
 * destroyed.
 */
using System;
using UnityEngine;
using Utils;

namespace Assets.Scripts.Utils {
    /// <summary>
    /// To be used when ordering is important for custom logic updates.
    /// </summary>
    [RequireComponent(typeof(PreUpdateManager))]
    public class UpdateManager : MonoSingleton<UpdateManager> {
        public event Action OnPreUpdate;

        private void Cleanup() {
            OnPreUpdate = null;
        }

        protected override void InternalInit() {
            var preUpdateManager = GetComponent<PreUpdateManager>();
            preUpdateManager.OnPreUpdate += OnPreUpdateCalled;
        }

        void OnPreUpdateCalled() {
            // SafeInvoke tolerates having no subscribers.
            OnPreUpdate.SafeInvoke();
        }

        protected override void InternalOnDestroy() {
            Cleanup();
        }
    } 
}
