/*
 * Makes the attached NavMeshAgent follow Ball by setting its destination to the ball's current
 * position every frame. Ball must be assigned.
 */
using UnityEngine;

namespace Assets.Scripts.Navigation
{
    [RequireComponent(typeof(NavMeshAgent))]
	public class NavMeshTest : MonoBehaviour
	{
        public Transform Ball;

        private NavMeshAgent _navMeshAgent;

		internal void Awake()
		{
            _navMeshAgent = GetComponent<NavMeshAgent>();
		}

		internal void Update()
		{
            _navMeshAgent.destination = Ball.position;
		}

	}
}
