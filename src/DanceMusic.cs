using UnityEngine;

public class DanceMusic : MonoBehaviour {
		public UILabel _label_name, _label_bpm, _label_time;
		void Start () {
		
		}
		public void SetMusicValue (int tag) {
				ChangeMusicLabel (tag);
		}

		/// <summary>
		/// Shows the song's name, BPM and length from its row of DanceData.music_list.
		/// </summary>
		private void ChangeMusicLabel (int tag) {
				_label_name.text = DanceData.music_list [tag, 0];
				_label_bpm.text = DanceData.music_list [tag, 1];
				_label_time.text = DanceData.music_list [tag, 2];
		}

		/// <summary>
		/// The selected song row pulses via its TweenScale and turns yellow; deselecting restores
		/// white, stops the pulse and resets the scale to 1.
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
						gameObject.GetComponent<TweenScale> ().enabled = false;
						transform.localScale = new Vector3 (1f, 1f, 1f);
				}
		}
	
}
