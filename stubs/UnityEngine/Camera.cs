// Stand-in for Unity's engine (UnityEngine), not the real library: the camera's projection math is
// real; Render draws nothing.
using System.Linq;

namespace UnityEngine
{

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		/// <summary>
		/// Not a member of Unity's Camera; it holds the count that Render keeps.
		/// </summary>
		[System.NonSerialized] public int renderCount;

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { return pixelRect.height == 0 ? 1f : pixelRect.width / pixelRect.height; } }

		// From screen pixels to a point in the camera's own space at depth z.
		Vector3 Local(Vector3 screen, float z)
		{
			var r = pixelRect;
			float nx = (screen.x - r.x) / r.width * 2f - 1f, ny = (screen.y - r.y) / r.height * 2f - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * t * aspect * z, ny * t * z, z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var near = transform.position + transform.rotation * Local(position, nearClipPlane);
			var dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * Local(position, position.z); }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var r = pixelRect;
			float nx, ny;
			if (orthographic) { nx = l.x / (orthographicSize * aspect); ny = l.y / orthographicSize; }
			else
			{
				float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = l.z == 0 ? 1e-6f : l.z;
				nx = l.x / (t * aspect * z); ny = l.y / (t * z);
			}
			return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, l.z);
		}
		/// <summary>Draws nothing; counts the calls.</summary>
		public void Render() { renderCount++; }
	}
}
