// Stand-in for Unity's navigation (UnityEngine.AI), not the real library: an agent walks straight to
// its destination at its speed; the navmesh is everywhere.
using UnityEngine;

namespace UnityEngine.AI
{
	public struct NavMeshHit { public Vector3 position; public bool hit; public float distance; }

	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, hit = true };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance;
		public bool isStopped, updateRotation = true;
		[System.NonSerialized] Vector3 target;
		[System.NonSerialized] bool hasTarget;
		public Vector3 destination { get { return hasTarget ? target : transform.position; } set { SetDestination(value); } }
		public bool hasPath { get { return hasTarget; } }
		public bool pathPending { get { return false; } }
		public bool isOnNavMesh { get { return true; } }
		public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }
		public Vector3 velocity { get; private set; }
		public bool SetDestination(Vector3 target) { this.target = target; hasTarget = true; return true; }
		public void ResetPath() { hasTarget = false; }
		public bool Warp(Vector3 position) { transform.position = position; hasTarget = false; return true; }

		internal override void EngineUpdate()
		{
			velocity = Vector3.zero;
			if (!hasTarget || isStopped) return;
			var to = target - transform.position;
			if (to.magnitude <= Mathf.Max(stoppingDistance, 1e-4f)) return;
			var step = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
			velocity = (step - transform.position) / Mathf.Max(Time.deltaTime, 1e-6f);
			if (updateRotation && new Vector3(to.x, 0, to.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
			transform.position = step;
		}
	}
}
