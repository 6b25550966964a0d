/*
 * Start panel: it shows the difficulty as text and stars along with the song name, and its buttons
 * start the round, open settings or leave the scene. Starting and opening settings both check the
 * tutorial first.
 */
using UnityEngine;

public class DancePanelBegin : MonoBehaviour {
		public DanceControl _dancecontrol;
		public DancePanelSet _dancepanelset;
		public DanceHowToPlay _dancehowtoplay;
		public UILabel _music_name, _difficult;
		public UISprite _star1, _star2, _star3;
		void Start () {
				ChangeBeginValue ();
		}

		public void PanelBegin () {
				if (_dancehowtoplay.GetIsShowHowToPlay ()) {
						// Pressing start is what completes tutorial step 1.
						_dancehowtoplay.FinishedStep (1);
				}
				_dancecontrol.SetCurrentState (DanceControl.DanceState.DanceReady);
		}
		public void PanelSet () {
				if (_dancehowtoplay.GetIsShowHowToPlay ()) {
						// Settings stay closed while the tutorial is running.
						return;
				}
				_dancepanelset.Show ();
		}

		public void PanelResetData () {
				ChangeBeginValue ();
		}

		private void ChangeBeginValue () {
				// For example, Normal shows "Normal" and sets the first two stars to "star_1" and
				// the third to "star_2".
				switch (_dancecontrol.GetCurrentDifficulty()) {
				case DanceControl.DanceDifficulty.Easy:
						_difficult.text = "Easy";
						ChangeStar (1);
						break;
				case DanceControl.DanceDifficulty.Normal:
						_difficult.text = "Normal";
						ChangeStar (2);
						break;
				case DanceControl.DanceDifficulty.Hard:
						_difficult.text = "Hard";
						ChangeStar (3);
						break;
				}
				// The music tag must be a row index of music_list (0 to 2); column 0 is the name.
				_music_name.text = DanceData.music_list [_dancecontrol.GetCurrentMusicTag (), 0];
		}

		private void ChangeStar (int num) {
				switch (num) {
				case 1:
						_star1.spriteName = "star_1";
						_star2.spriteName = "star_2";
						_star3.spriteName = "star_2";
						break;
				case 2:
						_star1.spriteName = "star_1";
						_star2.spriteName = "star_1";
						_star3.spriteName = "star_2";
						break;
				case 3:
						_star1.spriteName = "star_1";
						_star2.spriteName = "star_1";
						_star3.spriteName = "star_1";
						break;
				}
		}
		public void BackGameScene () {
				// Loads the scene by name, so "GameScene" must be in the build's scene list.
				UnityEngine.SceneManagement.SceneManager.LoadScene ("GameScene");
		}
}
