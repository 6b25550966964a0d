// Stand-in for NGUI's UICamera, not the real library: the NGUI event camera. Raycast casts the
// pointer from each enabled UICamera into the colliders of its event layers.
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
	public static RaycastHit lastHit;
	public static Camera currentCamera { get { var c = Object.FindObjectsOfType<UICamera>().FirstOrDefault(u => u.enabled); return c == null ? null : c.cachedCamera; } }
	public static Camera mainCamera { get { return currentCamera; } }
	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	public static bool Raycast(Vector3 inPos)
	{
		foreach (var ui in Object.FindObjectsOfType<UICamera>())
		{
			var cam = ui.cachedCamera;
			if (!ui.enabled || cam == null || !cam.enabled || !cam.pixelRect.Contains(inPos)) continue;
			if (Physics.Raycast(cam.ScreenPointToRay(inPos), out var hit, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & ui.eventReceiverMask))
			{
				lastHit = hit;
				return true;
			}
		}
		return false;
	}
}
