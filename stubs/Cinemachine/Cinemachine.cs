// Stand-in for Cinemachine, not the real library: the virtual camera and its pipeline parts keep
// what the scripts set; no camera is driven.
using UnityEngine;

namespace Cinemachine
{
	public class CinemachineComponentBase : MonoBehaviour { }
	public class CinemachineTransposer : CinemachineComponentBase { public Vector3 m_FollowOffset; }
	public class CinemachineComposer : CinemachineComponentBase { public Vector3 m_TrackedObjectOffset; }

	public class CinemachineVirtualCamera : MonoBehaviour
	{
		public Transform Follow, LookAt;
		/// <summary>The pipeline part of that type, on the camera or its hidden child.</summary>
		public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return GetComponentInChildren<T>(true); }
	}
}
