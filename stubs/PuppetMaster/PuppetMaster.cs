// Stand-in for PuppetMaster (RootMotion.Dynamics), not the real library: the ragdoll puppet's
// settings and states as the callers set them; no physics runs.
using UnityEngine;

namespace RootMotion.Dynamics
{
	public class PuppetMaster : MonoBehaviour
	{
		public float mappingWeight = 1f;
		public int solverIterationCount = 6;
		public BehaviourBase[] behaviours = new BehaviourBase[0];
	}
	public abstract class BehaviourBase : MonoBehaviour { public PuppetMaster puppetMaster; }
	public class BehaviourPuppet : BehaviourBase
	{
		public enum State { Puppet, Unpinned, GetUp }
		public State state { get; private set; }
		public bool canGetUp = true;
		public void SetState(State newState) { state = newState; }
	}
	public class JointBreakBroadcaster : MonoBehaviour { public PuppetMaster puppetMaster; }
	public class MuscleCollisionBroadcaster : MonoBehaviour { public PuppetMaster puppetMaster; }
}
