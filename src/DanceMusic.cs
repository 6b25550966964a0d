using UnityEngine;

public class DanceMusic : MonoBehaviour {
		public UILabel _label_name, _label_bpm, _label_time;
		void Start () {
		
		}
		public void SetMusicValue (int tag) {
				ChangeMusicLabel ();
		}

		private void ChangeMusicLabel () {
		}

		/// <summary>
		/// The selected song row pulses via its TweenScale and turns yellow; deselecting restores
		/// white and scale 1.
		/// </summary>
		public void SetMusicIsCurrentSelect(bool var) {
				if (var) {
						gameObject.GetComponent<TweenScale> ().enabled = true;
						gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
						gameObject.GetComponent<TweenScale> ().PlayForward ();
						_label_name.color = Color.yellow;
						_label_bpm.color = Color.yellow;
						_label_time.color = Color.yellow;
				} else {
						_label_name.color = Color.white;
						_label_bpm.color = Color.white;
						_label_time.color = Color.white;
						transform.localScale = new Vector3 (1f, 1f, 1f);
				}
		}
	
}
