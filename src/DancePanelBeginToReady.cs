/*
 * Activates the transition panel and replays its background TweenAlpha from the start;
 * EndAnimation deactivates the panel again.
 */
using UnityEngine;

public class DancePanelBeginToReady : MonoBehaviour {
		public DanceControl _dancecontrol;
		public GameObject _panel_bg;


		void Start () {
		
		}

		public void StartToReady () {
				gameObject.SetActive (true);
				_panel_bg.GetComponent<TweenAlpha> ().enabled = true;
				_panel_bg.GetComponent<TweenAlpha> ().ResetToBeginning ();
				_panel_bg.GetComponent<TweenAlpha> ().PlayForward ();
		}

		public void EndAnimation () {
				gameObject.SetActive (false);
		}
}
