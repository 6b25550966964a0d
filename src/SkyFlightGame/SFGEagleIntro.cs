using UnityEngine;

namespace SkyFlightGame
{
	/// <summary>
	/// 老鹰引导
	/// </summary>
	public class SFGEagleIntro : MonoBehaviour {

		[Tooltip("The camera object that follows the player")]
		public Transform cameraObject;

		[Tooltip("The forward movement speed of the player")]
		public float moveSpeed = 10;

		/// The distance at which the eagle resets its position
		[Tooltip("The distance at which the eagle resets its position")]
		public float resetDistance = 500.0f;

		void Update ()
		{
			// Moves forward along local z, so the reset assumes the eagle faces world +z.
			transform.Translate (Vector3.forward * moveSpeed * Time.deltaTime);
			// Reset the game object z position when it goes past the reset distance
			if (transform.position.z > resetDistance)
			{
				// Stepping back by resetDistance keeps the overshoot, e.g. z 502 becomes 2 rather
				// than 0.
				transform.Translate (Vector3.forward * -resetDistance);
			}

			// About a 0.3% chance each frame, so the flap frequency depends on frame rate.
			if (Random.value > 0.997f)
			{
				GetComponent<Animator> ().Play ("Flap");
			}
		}

		///<summary>
		/// Move the camera object to the game object's position
		///</summary>
		void LateUpdate()
		{
			// Runs after Update so the camera follows the eagle's final position for the frame.
			cameraObject.position = transform.position;
		}
	}
}
