// Stand-in for Energy Bar Toolkit (EnergyBarToolkit), not the real library: its transform helper.
using UnityEngine;

namespace EnergyBarToolkit
{
	public static class MadTransform
	{
		/// <summary>Moves the transform to the world position, if it is not there already.</summary>
		public static void SetPosition(Transform transform, Vector3 position)
		{
			if (transform.position != position) transform.position = position;
		}
	}
}
