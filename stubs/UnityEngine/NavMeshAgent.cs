// Stand-in of Unity's NavMeshAgent: its fields are kept; there is no navigation mesh, so it does not move.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination { get; set; }
		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public bool isStopped { get; private set; }

		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
	}
}
