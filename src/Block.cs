using UnityEngine;
using System.Collections;

// Works in conjunction with the Animation component
[RequireComponent(typeof(Animation))]
public class Block : MonoBehaviour {
	public bool FallDown;

	[HideInInspector]
	public bool BlockIsDestroyed = false;
	private Vector3 velocity = Vector3.zero;
	void Update(){
		// Moved by hand each frame. Velocity stays zero until the hit animation has finished.
		if (FallDown && velocity != Vector3.zero) {
			// Transform is modified manually rather than with rigidbody physics
			transform.position += velocity * Time.deltaTime;
		}
	}
	/// <summary>
	/// Raises the became invisible event.
	/// </summary>
	void OnBecameInvisible () {
		// Block is destroyed when off-screen
		BlockIsDestroyed = true;
	}
	/// <summary>
	/// Raises the collision exit event.
	/// When the object the script is attached to stops touching another object
	/// </summary>
	/// <param name="c">Collision data such as speed</param>
	IEnumerator OnCollisionExit (Collision c) {
		// Block hits in a row, with no emitter touched in between, score 5 × chain count. For
		// example, the first hit gives 5, the second 5 × 1 = 5, the third 5 × 2 = 10 and the
		// fourth 15.
		if (GameBreakManager.is_touched) {
            GameBreakManager.instance.SetScore(5 * GameBreakManager.touch_count);
		} else {
            GameBreakManager.instance.SetScore(5);
		}
		GameBreakManager.touch_count++;
		GameBreakManager.is_touched = true;
		
		// The collider is turned off at once, so the ball cannot score this block again during the
		// animation.
		GetComponent<Collider>().enabled = false;
		// Play the animation
		GetComponent<Animation>().Play ();
		// Wait until its finished
		yield return new WaitForSeconds(GetComponent<Animation>()["Woggle"].length);

		if (FallDown) {
			// A falling block flies off at the hit velocity scaled by 1–2, plus −30 on z, until it
			// leaves the screen.
			velocity = c.relativeVelocity * Random.Range (1.0f, 2.0f) + new Vector3(0,0,-30f);
		} else {
			GetComponent<Renderer>().enabled = false;
		}
	}

}
