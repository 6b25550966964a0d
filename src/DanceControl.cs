/*
 * Runs the dance scene as a state machine. Setting a state calls that stage's handler, which hides
 * the gameplay panels and then shows or starts what the stage needs. It then passes the same state
 * to the character, the sound manager and the camera. Coroutines move the state on by time:
 * DanceEndReady reaches DanceEnd after 5 seconds. During Dance, SetGood, SetGreat, SetPerfect and
 * SetMiss update the score, streaks and combo and push them to the effect panel, and entering
 * DanceReady clears all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceControl : MonoBehaviour {
		public enum DanceState {
				DanceBegin = 0,
				DanceReady = 1,
				Dance,
				DanceShowTime,
				DanceEndReady,
				DanceEnd,
		};
		public enum DanceDifficulty {
				Easy = 0,
				Normal = 1,
				Hard,
		};
		/// <summary>
		/// Public, so the value set in the inspector becomes the starting state that Start applies.
		/// </summary>
		public DanceState _current_state;
		public DanceDifficulty _current_difficulty;
		/// <summary>
		/// Row index into DanceData.music_list; DancePanelBegin reads it to show the song name.
		/// </summary>
		private int _current_music;
		/// <summary>
		/// Running score: Good, Great and Perfect add 5, 10 and 20, and ResetData sets it back to
		/// 0.
		/// </summary>
		private int _current_fraction;
		public DanceGirl _dancegirl;
		public DanceSoundManager _dancesoundmanager;
		public DancePanelReadyToDance _dancepanelready;
		public DancePanelBeginToReady _dancepanelbegin;
		public DancePanelShowEffect _dancepanelshoweffect;
		public CameraSwitcher _cameraSwitcher;
		public DanceCameraControl _dancecameracontrol;
		public DanceButtonControl _dancebuttoncontrol;
		public DanceProgressControl _danceprogresscontrol;
		public DancePanelBegin _panelbegin;
		public DancePanelEnd _panelend;

		#region  DanceEndValue
		/// <summary>
		/// Each _current_ count is a run of the same result in a row, and each _max_ count is the
		/// longest such run since the last ResetData.
		/// </summary>
		private int _current_all_product;
		private int _current_all_miss;

		private int _current_combo;
		private int _max_combo;
		private int _current_miss;
		private int _max_miss;

		private int _current_good;
		private int _max_good;
		private int _current_great;
		private int _max_great;
		private int _current_perfect;
		private int _max_perfect;
		#endregion

		void Awake () {
		}
		void Start () {
				// Applying the inspector state at load makes the panels, animation, music and
				// camera match it from the first frame.
				SetCurrentState (_current_state);
		}

		public DanceState GetCurrentState () {
				return _current_state;
		}

		public void SetCurrentState (DanceState state) {
				// Every call reruns the handlers and may start another coroutine, even when the
				// state is unchanged.
				_current_state = state;
				CheckDanceState ();
		}

		public DanceDifficulty GetCurrentDifficulty () {
				return _current_difficulty;
		}
		public void SetCurrentDifficulty (DanceDifficulty state) {
				_current_difficulty = state;
		}

		public int GetCurrentMusicTag () {
				return _current_music;
		}
		public void SetCurrentMusicTag (int tag) {
				_current_music = tag;
		}
		public int GetCurrentFraction () {
				return _current_fraction;
		}
		/// <summary>
		/// Adds to the score instead of replacing it, so a Good and then a Perfect give 5 + 20 =
		/// 25.
		/// </summary>
		public void SetCurrentFraction (int var) {
				_current_fraction += var;
		}

		public void SetCameraDanceState (bool var) {
				if (var) {
						_cameraSwitcher.StartAutoChange ();
				} else {
						_cameraSwitcher.StopAutoChange ();
				}
		}

		/// <summary>
		/// The stage handler runs first and hides every panel, then the character animation, music
		/// and camera follow the new state.
		/// </summary>
		private void CheckDanceState () {
				// States without a case here, such as DanceShowTime, skip the stage handler but
				// still reach the three calls below.
				switch (_current_state)
				{
				case DanceState.DanceBegin:
						DanceBegin ();
						break;
				case DanceState.DanceReady:
						DanceReady ();
						break;
				case DanceState.Dance:
						Dance ();
						break;
				case DanceState.DanceEndReady:
						DanceEndReady ();
						break;
				case DanceState.DanceEnd:
						DanceEnd ();
						break;
				}
				_dancegirl.SetGirlDanceAnimation (_current_state);
				_dancesoundmanager.SetGirlDanceMusic (_current_state);
				_dancecameracontrol.SetGirlDanceCamera (_current_state);
		}
		private void DanceBegin () {
				// Everything is hidden first, so only the begin panel is visible in this stage.
				SetVisibleHide();
				if (_panelbegin != null && !_panelbegin.gameObject.activeSelf) {
						_panelbegin.gameObject.SetActive (true);
				}
		}
		private void DanceReady () {
				SetVisibleHide();
				// Clearing the counts before the countdown stops the last round's score and
				// streaks from carrying over.
				ResetData ();
				_dancepanelbegin.StartToReady ();
				_danceprogresscontrol.ClearAllData ();
				// This only schedules the countdown; nothing in this method moves the state on to
				// Dance.
				StartCoroutine (WaitDanceReadyToDance ());
		}
		IEnumerator WaitDanceReadyToDance () {
				// WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or
				// shortens this delay.
				yield return new WaitForSeconds (10.0f);
				_dancepanelready.StartReadyCountDown ();
		}
		private void Dance () {
				SetVisibleHide();
				_cameraSwitcher.StartAutoChange ();
				if (_dancebuttoncontrol != null && !_dancebuttoncontrol.gameObject.activeSelf) {
						_dancebuttoncontrol.gameObject.SetActive (true);
				}
				// SetVisibleHide has just deactivated this object, so whenever the field is set
				// the check passes and BeginToDance runs on each entry to Dance.
				if (_danceprogresscontrol != null && !_danceprogresscontrol.gameObject.activeSelf) {
						_danceprogresscontrol.gameObject.SetActive (true);
						_danceprogresscontrol.BeginToDance ();
				}
				if (_dancepanelshoweffect != null && !_dancepanelshoweffect.gameObject.activeSelf) {
						_dancepanelshoweffect.gameObject.SetActive (true);
				}
		}
		IEnumerator WaitDanceToEndReady (float time) {
				yield return new WaitForSeconds (time);
				SetCurrentState (DanceState.DanceEndReady);
		}
		private void DanceShowTime () {
				SetVisibleHide();
				// After 10 seconds the state returns to Dance, which reruns its handler.
				StartCoroutine (WaitShowTimeToDance (10.0f));
		}
		IEnumerator WaitShowTimeToDance (float time) {
				yield return new WaitForSeconds (time);
				SetCurrentState (DanceState.Dance);
		}
		private void DanceEndReady () {
				SetVisibleHide();
				// After 5 seconds the state moves to DanceEnd.
				StartCoroutine (WaitEndReadyToEnd (5f));
		}
		IEnumerator WaitEndReadyToEnd(float time) {
				yield return new WaitForSeconds (time);
				SetCurrentState (DanceState.DanceEnd);
		}
		private void DanceEnd () {
				SetVisibleHide();
				// Stops the camera auto changes that Dance started.
				_cameraSwitcher.StopAutoChange ();
				if (_panelend != null && !_panelend.gameObject.activeSelf) {
						_panelend.Show ();
				}
		}
		/// <summary>
		/// Goes through DanceEndReady rather than straight to DanceEnd, so its 5-second wait runs
		/// first.
		/// </summary>
		public void SetDanceEnd () {
				SetCurrentState (DanceState.DanceEndReady);
		}
		/// <summary>
		/// Each reference is null-checked, so a scene that leaves some of these unassigned still
		/// changes state.
		/// </summary>
		private void SetVisibleHide () {
				if (_dancebuttoncontrol != null) {
						_dancebuttoncontrol.gameObject.SetActive (false);
				}
				if (_dancepanelshoweffect != null) {
						_dancepanelshoweffect.gameObject.SetActive (false);
				}
				if (_danceprogresscontrol != null) {
						_danceprogresscontrol.gameObject.SetActive (false);
				}
				if (_panelbegin != null) {
						_panelbegin.gameObject.SetActive (false);
				}
				if (_panelend != null) {
						_panelend.Hide ();
				}
		}
		public void SetDancePanelSetHide () {
				// Rebuilds the begin panel's difficulty, stars and song name from the current
				// settings.
				_panelbegin.PanelResetData ();
		}
		/// <summary>
		/// Called only when entering DanceReady.
		/// </summary>
		private void ResetData () {
				_current_good = 0;
				_max_good = 0;
				_current_great = 0;
				_max_great = 0;
				_current_perfect = 0;
				_max_perfect = 0;
				_current_miss = 0;
				_max_miss = 0;

				_current_combo = 0;
				_max_combo = 0;
				_current_all_product = 0;
				_current_all_miss = 0;

				_current_fraction = 0;

		}

		public int GetCurrentAllProduct () {
				return _current_all_product;
		}
		public void SetCurrentAllProduct (int num) {
				// Adds, like SetCurrentFraction, so callers pass the increase and not a total.
				_current_all_product += num;
		}
		public int GetCurrentAllMiss () {
				return _current_all_miss;
		}
		public void SetCurrentAllMiss (int num) {
				_current_all_miss += num;
		}

		public int GetMaxCombo () {
				return _max_combo;
		}
		/// <summary>
		/// A miss ends every hit streak and the combo, and consecutive misses are counted: three
		/// misses in a row give ShowMiss(3) and a _max_miss of at least 3.
		/// </summary>
		public void SetMiss () {
				_dancegirl.PlayMiss ();
				_current_good = 0;
				_current_great = 0;
				_current_perfect = 0;
				_current_combo = 0;

				_current_miss ++;
				if (_current_miss > _max_miss) {
						_max_miss = _current_miss;
				}
				_dancepanelshoweffect.ShowMiss (_current_miss);
		}
		public int GetMaxMiss () {
				return _max_miss;
		}

		/// <summary>
		/// For example, Good, Good, Great leaves _current_good at 0 after the Great, with _max_good
		/// 2, combo 3 and a score of 5 + 5 + 10 = 20.
		/// </summary>
		public void SetGood () {
				SetCurrentFraction (5);
				_current_good ++;
				_current_great = 0;
				_current_perfect = 0;
				_current_miss = 0;

				_current_combo ++;
				if (_current_combo > _max_combo) {
						_max_combo = _current_combo;
				}
				if (_current_good > _max_good) {
						_max_good = _current_good;
				}
				_dancepanelshoweffect.ShowGood (_current_good);
				_dancepanelshoweffect.ShowCombo (_current_combo);
		}
		public int GetMaxGood () {
				return _max_good;
		}

		/// <summary>
		/// Same pattern as SetGood, but worth 10 points and counting the Great streak.
		/// </summary>
		public void SetGreat () {
				SetCurrentFraction (10);
				_current_good = 0;
				_current_great ++;
				_current_perfect = 0;
				_current_combo ++;
				_current_miss = 0;
				if (_current_combo > _max_combo) {
						_max_combo = _current_combo;
				}
				if (_current_great > _max_great) {
						_max_great = _current_great;
				}
				_dancepanelshoweffect.ShowGreat (_current_great);
				_dancepanelshoweffect.ShowCombo (_current_combo);
		}
		public int GetMaxGreat () {
				return _max_great;
		}

		/// <summary>
		/// Same pattern, worth 20 points; any hit keeps the combo growing, and only SetMiss or
		/// ResetData sets it back to 0.
		/// </summary>
		public void SetPerfect () {
				SetCurrentFraction (20);
				_current_good = 0;
				_current_great = 0;
				_current_perfect ++;
				_current_combo ++;
				_current_miss = 0;
				if (_current_combo > _max_combo) {
						_max_combo = _current_combo;
				}
				if (_current_perfect > _max_perfect) {
						_max_perfect = _current_perfect;
				}
				_dancepanelshoweffect.ShowPerfect (_current_perfect);
				_dancepanelshoweffect.ShowCombo (_current_combo);
		}
		public int GetMaxPerfect () {
				return _max_perfect;
		}

		public float GetCurrentMusicTime() {
				// Delegates to the sound manager, which owns the playing music.
				return _dancesoundmanager.GetCurrentMusicTime ();
		}
		public float GetMusicLength() {
				return _dancesoundmanager.GetMusicLength ();
		}

		public void PlaySound (AudioClip _clip) {
				_dancesoundmanager.PlaySound (_clip);
		}
}
