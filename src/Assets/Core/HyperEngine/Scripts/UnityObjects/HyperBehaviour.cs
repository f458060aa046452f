using Assets.Core.HyperEngine.Scripts.Engine.Config;
using Assets.Core.HyperEngine.Scripts.Meta;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.UnityObjects
{
    /// <summary>
    /// A game behaviour over the saved player progress; T is the game's configuration type.
    /// </summary>
    public abstract class HyperBehaviour<T> : MonoBehaviour where T : BaseGameConfiguration
    {
        protected PlayerProgressData Progression => PlayerProgression.GetPlayerProgress();

        protected virtual void Awake()
        {
            OnHyperAwake();
        }

        protected virtual void OnDestroy()
        {
            OnHyperDestroy();
        }

        protected abstract void OnHyperAwake();

        protected abstract void OnHyperDestroy();
    }
}
