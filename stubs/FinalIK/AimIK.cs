// Stand-in for Final IK's AimIK (RootMotion.FinalIK), not the real library: the solver keeps the
// aimed transform and the aim point it is given; no bones are bent.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class IKSolverAim
	{
		public Transform transform;
		public Vector3 IKPosition;
	}

	public class AimIK : MonoBehaviour
	{
		public IKSolverAim solver = new IKSolverAim();
	}
}
