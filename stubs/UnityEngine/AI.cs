// Stand-in for Unity's navigation (UnityEngine.AI), not the real library: an agent walks straight to
// its destination at its speed; the navmesh is everywhere.
using UnityEngine;

namespace UnityEngine.AI
{
	public struct NavMeshHit { public Vector3 position; }

	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120f;
		public bool isStopped, updateRotation = true;
		[System.NonSerialized] Vector3 target;
		[System.NonSerialized] bool hasTarget;
		public Vector3 destination { get { return hasTarget ? target : transform.position; } set { SetDestination(value); } }
		/// <summary>Paths are found at once here, so none is ever pending.</summary>
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }
		public bool SetDestination(Vector3 target) { this.target = target; hasTarget = true; return true; }

		internal override void EngineUpdate()
		{
			if (!hasTarget || isStopped) return;
			var to = target - transform.position;
			if (to.magnitude <= 1e-4f) return;
			var step = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
			if (updateRotation && new Vector3(to.x, 0, to.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
			transform.position = step;
		}
	}
}
