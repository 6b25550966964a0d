/*
 * Runs a three-step tutorial that moves a pointer between three positions and plays helper
 * animations. It shows while the PlayerPrefs key "DanceHow" is 1, and finishing step 3 stores 0 so
 * later loads skip it. Other components call ShowStep and FinishedStep and read GetIsStep1 to 3 to
 * tell which step is on screen.
 */
using UnityEngine;
using System.Collections;

public class DanceHowToPlay : MonoBehaviour {
		public Transform _positon1, _positon2, _positon3;
		public Transform _panshouzhi, _button_up, _uparrow, _throw;
		public AnimationClip _animation, _lastanimation;
		private bool is_show_howtoplay;
		/// <summary>
		/// Each step can be shown at most once per instance; these flags turn false after the first
		/// showing.
		/// </summary>
		private bool is_show_step1 = true, is_show_step2 = true, is_show_step3 = true;
		/// <summary>
		/// True while a step is on screen, from ShowStep until its FinishedStep.
		/// </summary>
		private bool is_step1, is_step2, is_step3;

		void Start () {
				is_show_howtoplay = getIsShow ();
				if (is_show_howtoplay) {
						StartCoroutine (WaitToShow ());
				}
		}

		IEnumerator WaitToShow () {
				yield return new WaitForSeconds (0.5f);
				ShowStep (1);
		}

		private bool getIsShow () {
				bool _isShow = false; 
				// A missing key defaults to 1, so the tutorial shows on the first run.
				if (PlayerPrefs.GetInt ("DanceHow", 1) == 1) {
						_isShow = true;
				} else {
						_isShow = false;
				}
				return _isShow;
		}

		public bool GetIsShowHowToPlay () {
				return is_show_howtoplay;
		}

		public void ShowStep (int step) {
				// Once step 3 finishes, further calls do nothing; FinishedStep has no such check.
				if (!is_show_howtoplay) {
						return;
				}
				switch (step) {
				case 1:
						if (is_show_step1) {
								ShowStep1 ();
								is_show_step1 = false;
						}
						break;
				case 2:
						if (is_show_step2) {
								ShowStep2 ();
								is_show_step2 = false;
						}
						break;
				case 3:
						if (is_show_step3) {
								ShowStep3 ();
								is_show_step3 = false;
						}
						break;
				}
		}

		public void FinishedStep (int step) {
				switch (step) {
				case 1:
						Step1IsFinish ();
						break;
				case 2:
						Step2IsFinish ();
						break;
				case 3:
						Step3IsFinish ();
						break;
				}
		}

		#region StepFunction
		private void ShowStep1 () {
				_panshouzhi.gameObject.SetActive (true);
				_panshouzhi.position = _positon1.position;
				is_step1 = true;
		}
		private void Step1IsFinish () {
				_panshouzhi.gameObject.SetActive (false);
				is_step1 = false;
		}

		private void ShowStep2 () {
				_panshouzhi.gameObject.SetActive (true);
				_panshouzhi.position = _positon2.position;
				// The calls are skipped when the arrow has no Animation component.
				if (_uparrow.gameObject.GetComponent<Animation> ()) {
						_uparrow.gameObject.GetComponent<Animation> ().clip = _animation;
						_uparrow.gameObject.GetComponent<Animation> ().Play ();
				}
				is_step2 = true;
		}
		private void Step2IsFinish () {
				_panshouzhi.gameObject.SetActive (false);
				if (_uparrow.gameObject.GetComponent<Animation> ()) {
						// Swaps in _lastanimation without playing it and sets the scale back to 1,
						// undoing any scale the step-2 clip left behind.
						_uparrow.gameObject.GetComponent<Animation> ().clip = _lastanimation;
						_uparrow.localScale = new Vector3 (1f, 1f, 1f);
				}
				is_step2 = false;
		}

		private void ShowStep3 () {
				_panshouzhi.gameObject.SetActive (true);
				_panshouzhi.position = _positon3.position;
				if (_throw.gameObject.GetComponent<Animation> ()) {
						_throw.gameObject.GetComponent<Animation> ().enabled = true;
						_throw.gameObject.GetComponent<Animation> ().Play ();
				}
				is_step3 = true;
		}
		private void Step3IsFinish () {
				_panshouzhi.gameObject.SetActive (false);
				is_step3 = false;
				// Ends the tutorial for this instance; the PlayerPrefs write below keeps it off in
				// later loads.
				is_show_howtoplay = false;
				if (_throw.gameObject.GetComponent<Animation> ()) {
						_throw.gameObject.GetComponent<Animation> ().enabled = false;
						_throw.localScale = new Vector3 (1f, 1f, 1f);
				}
				PlayerPrefs.SetInt ("DanceHow", 0);
		}
		#endregion

		public bool GetIsStep1 () {
				return is_step1;
		}
		public bool GetIsStep2 () {
				return is_step2;
		}
		public bool GetIsStep3 () {
				return is_step3;
		}
}
