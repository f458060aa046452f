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

        /// <summary>
        /// Relies on the PreUpdateManager guaranteed by RequireComponent and relays its pre-update.
        /// </summary>
        protected override void InternalInit() {
            var preUpdateManager = GetComponent<PreUpdateManager>();
            preUpdateManager.OnPreUpdate += OnPreUpdateCalled;
        }

        void OnPreUpdateCalled() {
            OnPreUpdate.SafeInvoke();
        }

        /// <summary>
        /// Drops subscribers once the singleton is destroyed.
        /// </summary>
        protected override void InternalOnDestroy() {
            Cleanup();
        }
    } 
}
