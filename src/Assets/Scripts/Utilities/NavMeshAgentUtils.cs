using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Utilities
{
    public static class NavMeshAgentUtils
    {
        /// <summary>
        /// Check to see if the agent has reached its normal destination anywhere along its path
        /// </summary>
        /// <param name="agent"></param>
        /// <returns></returns>
        public static bool HasReachedDestination(this NavMeshAgent agent)
        {
            // An invalid path counts as arrived, which stops callers from waiting forever.
            return agent.pathStatus == NavMeshPathStatus.PathInvalid ||
                   (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance && !agent.hasPath &&
                    agent.velocity == Vector3.zero);
        }
    }
}
