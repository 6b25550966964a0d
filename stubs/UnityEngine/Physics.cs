// Stand-in for Unity's engine (UnityEngine), not the real library: colliders, rays against their world
// boxes, collisions the host delivers, and rigid bodies that move by their velocity. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		/// <summary>The ray against this collider's box, in its own space; the distance is in world units.</summary>
		internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			var o = transform.InverseTransformPoint(ray.origin);
			var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			var box = new Bounds(LocalCenter, LocalSize);
			// As in Unity, a ray that starts inside a collider does not hit it.
			if (box.Contains(o) || !box.IntersectRay(new Ray(o, d), out float localDist)) return false;
			var localPoint = o + d.normalized * localDist;
			var point = transform.TransformPoint(localPoint);
			float dist = Vector3.Distance(ray.origin, point);
			if (dist > maxDistance) return false;
			var rel = localPoint - LocalCenter; var ext = LocalSize * 0.5f; int axis = 0; float best = -1;
			for (int i = 0; i < 3; i++) { float f = ext[i] == 0 ? 1 : Mathf.Abs(rel[i] / ext[i]); if (f > best) { best = f; axis = i; } }
			var n = Vector3.zero; n[axis] = Mathf.Sign(rel[axis]);
			hit = new RaycastHit { point = point, distance = dist, normal = transform.TransformDirection(n).normalized, collider = this };
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// For rays, a sphere is treated as its bounding cube, so a ray that passes a corner of
		/// that cube hits here where Unity's true sphere test would miss.
		/// </summary>
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// The capsule is likewise tested as its bounding box, whose length is the height but never
		/// less than the diameter, so its rounded ends act as square ones.
		/// </summary>
		internal override Vector3 LocalSize { get { var s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return s; } }
	}

	public struct ContactPoint { public Vector3 point, normal; }

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collision() { }
		public Collision(Collider collider) { this.collider = collider; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	/// <summary>Forces change the velocity; a non-kinematic body moves by it each fixed step. No gravity, no contacts.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true, freezeRotation;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque / (mode == ForceMode.Impulse ? mass : 1f) : torque / mass * Time.fixedDeltaTime; }
		/// <summary>
		/// Unity derives the mass from the density and the volume of the attached colliders, but
		/// here the density value becomes the mass directly.
		/// </summary>
		public void SetDensity(float density) { mass = density; }
		internal override void EngineFixedUpdate()
		{
			if (isKinematic) return;
			if (drag > 0) velocity *= Mathf.Clamp01(1f - drag * Time.fixedDeltaTime);
			transform.position += velocity * Time.fixedDeltaTime;
			if (angularVelocity != Vector3.zero) transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * Time.fixedDeltaTime, angularVelocity) * transform.rotation;
		}
	}


	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = -1, IgnoreRaycastLayer = 4;

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, maxDistance, out var hit)) hits.Add(hit);
			// Hits are sorted nearest first in this stub, whereas Unity returns RaycastAll results
			// in no guaranteed order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask); }
	}
}

namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
	}
	public class ConfigurableJoint : Joint { }
}
