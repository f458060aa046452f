using UnityEngine;

namespace Assets.Scripts.Utils.FSM
{
    /// <summary>
    /// Base class for one behaviour of an agent; its Owner is null until the state is registered or
    /// set as the global state.
    /// </summary>
    public abstract class State<TAgent, TBehavior> where TAgent : MonoBehaviour
    {
        protected StateMachine<TAgent, TBehavior> Owner;

        protected State()
        {
        }

        protected TAgent Agent
        {
            // Throws if read before SetOwningStateMachine has been called.
            get { return Owner.Agent; }
        }

        public void SetOwningStateMachine(StateMachine<TAgent, TBehavior> owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Update is called when the state is active and the agent gets a call to it's update method + gets enabled
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// Enter function is called when the state is changed and the state becomes running
        /// </summary>
        public virtual void Enter()
        {
        }

        /// <summary>
        /// Exit function is called when another state is applied
        /// </summary>
        public virtual void Exit()
        {
        }
    }
}
