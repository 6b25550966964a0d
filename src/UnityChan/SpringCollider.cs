using UnityEngine;

namespace UnityChan
{
	/// <summary>
	/// The radius is only used here, to draw the editor gizmo.
	/// </summary>
	public class SpringCollider : MonoBehaviour
	{
		public float radius = 0.5f;

		void OnDrawGizmosSelected()
		{
			// draw gizmo 
			// when select in hierarchy
			Gizmos.color = Color.green;
			// The wire sphere shows only while the object is selected.
			Gizmos.DrawWireSphere(transform.position, radius);
		}
	}
}
