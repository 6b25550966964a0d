/*
 * Drives the character's Animator from DanceControl's states by setting a trigger for each stage
 * and recording the state's name. During Dance, Update restarts that state whenever it reaches its
 * end. PlayMiss saves the point where the clip was interrupted, so the next restart resumes from
 * there once.
 */
using UnityEngine;
using System.Collections;

public class DanceGirl : MonoBehaviour { 
		public Animator _dancegirl;
		private DanceControl _dancecontrol;
		/// <summary>
		/// Animator.Play looks up a state by this name, so each value set below must match a state
		/// in the controller.
		/// </summary>
		private string _current_ani_name = "DanceBegin";
		/// <summary>
		/// Set by PlayMiss and used once by PlayCurrentAni, which then sets it back to 0.
		/// </summary>
		private float _current_normaltime;
		void Awake () {
				// Update calls this every frame, so the scene needs a DanceControl present at
				// Awake.
				_dancecontrol = GameObject.FindObjectOfType<DanceControl> ();
		}
		void Start () {
				StartCoroutine (WaitMinoLife ());

		}
		IEnumerator WaitMinoLife () {
				yield return new WaitForSeconds (0.2f);
		}
		/// <summary>
		/// Once the current clip passes its end during Dance, it is restarted, which keeps the dance
		/// looping: after a miss once from the time saved then, and from the start after that.
		/// </summary>
		void Update () {
				if (_dancecontrol.GetCurrentState () == DanceControl.DanceState.Dance && IsAnimationPlaying ()) {
						PlayCurrentAni ();
				}
		}
		/// <summary>
		/// Despite the name, this returns true only once layer 0's current state has reached or
		/// passed the end of a cycle (normalizedTime 1 or more), and false when no Animator is set.
		/// </summary>
		public bool IsAnimationPlaying () {
				if (_dancegirl != null) {
						if (_dancegirl.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1.0f) {
								return true;
						} else {
								return false;
						}
				} else {
						return false;
				}
		}

		//======================DanceGirlAnimationFunction==========================

		public void SetGirlDanceAnimation (DanceControl.DanceState _currentstate) {
				switch (_currentstate) {
				case DanceControl.DanceState.DanceBegin:
						PlayBegin ();
						break;
				case DanceControl.DanceState.DanceReady:
						PlayReady ();
						break;
				case DanceControl.DanceState.Dance:
						PlayDance ();
						break;
				case DanceControl.DanceState.DanceEndReady:
						PlayEndReady ();
						break;
				case DanceControl.DanceState.DanceEnd:
						PlayEnd ();
						break;
				}
		}

		private void PlayCurrentAni () {
				_dancegirl.Play (_current_ani_name, 0, _current_normaltime);
				_current_normaltime = 0f;
		}

		private void PlayBegin () {
				_current_ani_name = "DanceBegin";
				_dancegirl.SetTrigger (_current_ani_name);
		}
		private void PlayReady () {
				_current_ani_name = "DanceReady";
				// The name is stored at once, but the trigger fires only after 1.5 seconds.
				StartCoroutine (WaitReady ());
		}
		IEnumerator WaitReady () {
				yield return new WaitForSeconds (1.5f);
				_dancegirl.SetTrigger (_current_ani_name);
		}

		private void PlayDance () {
				_current_ani_name = "Dance1";
				_dancegirl.SetTrigger (_current_ani_name);
		}
		private void PlayEndReady () {
				_current_ani_name = "DanceEndReady";
				_dancegirl.SetTrigger (_current_ani_name);
		}
		private void PlayEnd () {
				_current_ani_name = "Win";
				_dancegirl.SetTrigger (_current_ani_name);
		}
		public void PlayMiss () {
				AnimatorStateInfo _state = _dancegirl.GetCurrentAnimatorStateInfo (0);
				// Read before the Miss trigger, so it records the clip that the miss interrupts.
				_current_normaltime = _state.normalizedTime;
	
				_dancegirl.SetTrigger ("Miss");
		}
}
