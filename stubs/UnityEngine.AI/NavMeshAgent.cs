// Stand-in for Unity's UnityEngine.AI navigation agent: no navmesh here, so it is always at its destination.
using UnityEngine;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public sealed class NavMeshAgent : Behaviour
    {
        [SerializeField] float _stoppingDistance;

        public float stoppingDistance { get => _stoppingDistance; set => _stoppingDistance = value; }
        public bool pathPending => false;
        public bool hasPath => false;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 velocity => Vector3.zero;
        public float remainingDistance => 0f;
    }
}
