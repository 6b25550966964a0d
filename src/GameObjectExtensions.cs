using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for breaking things apart and pushing the pieces, shared by the props, people and the
/// T-rex's rock.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// Call this to iterate through the children of this gameObject.
	/// Remove all of them into a list, that will be returned.
	/// This will outdo the parent-child relationship between 
	/// them.
	/// Set onlyMeshes = true to only return GameObjects with a
	/// meshFilter component.
	/// </summary>
	/// <param name="aGameObject"> is this gameObject, the one 
	/// you want to forcefully destroy.</param>
	/// <returns> a list that contains all the children of this 
	/// gameObject.</returns>
	public static List<GameObject> UnparentChildren(this GameObject aGameObject)
	{
		return UnparentChildren(aGameObject, false);
	}
	/// <summary>
	/// GetComponentsInChildren includes the root's own Transform, so the root is unparented and
	/// returned too.
	/// </summary>
	public static List<GameObject> UnparentChildren(this GameObject aGameObject, bool onlyMeshes)
	{
		List<GameObject> goList = new List<GameObject>();

		var transformChildren = aGameObject.GetComponentsInChildren<Transform>();
		foreach (var child in transformChildren)
		{
			if (onlyMeshes)
			{
				if (child.GetComponent<MeshFilter>() != null)
				{
					goList.Add(child.gameObject);
					child.parent = null;
				}
			}
			else
			{
				goList.Add(child.gameObject);
				child.parent = null;
			}
		}
		return goList;
	}

	/// <summary>
	/// Applies an impact force and a torque to a Rigidbody in the given direction.
	/// </summary>
	public static void ImpactForce(this Rigidbody aRigidBody, Vector3 aDirection, float aStrength)
	{
		// Upward part is 1 plus mass times a random 0.3 to 1, so heavier pieces get more lift;
		// e.g. mass 2 at 0.5 gives direction plus 2 up, before strength scales it.
		Vector3 force = (aDirection + Vector3.up * (1f + aRigidBody.mass * UnityEngine.Random.Range(0.3f, 1f)))
			* aStrength;
		aRigidBody.AddForce(force);
		AddSpin(aRigidBody, aDirection);
	}

	/// <summary>
	/// The same push as ImpactForce, without the random lift: the force goes along the direction
	/// only.
	/// </summary>
	public static void ImpactForceNormal(this Rigidbody aRigidBody, Vector3 aDirection, float aStrength)
	{
		aRigidBody.AddForce(aDirection * aStrength);
		AddSpin(aRigidBody, aDirection);
	}

	static void AddSpin(Rigidbody aRigidBody, Vector3 aDirection)
	{
		// Spin axis is the outward direction turned 90 degrees, give or take up to 20, about the
		// vertical; the int Range excludes 21, so the offset is -20 to 20.
		Vector3 torque = (Quaternion.AngleAxis(90 + UnityEngine.Random.Range(-20, 21), Vector3.up) * aDirection);
		aRigidBody.AddTorque(torque * 1000f);
	}

	/// <summary>
	/// Climbs from aGameObject to its topmost parent that is still on the given layer.
	/// </summary>
	public static GameObject FindTopParentInCurrentLayer(GameObject aGameObject, int layer)
	{
		Transform top = aGameObject.transform;
		while (top.parent != null && top.parent.gameObject.layer == layer)
		{
			top = top.parent;
		}
		return top.gameObject;
	}
}
