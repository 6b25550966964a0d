/*
 * Makes the player jump straight up and fall back down when the player controller's MoveComplete
 * event reports this component's CurrentAniType. HandleMoveComplete starts the jump and schedules
 * the sound clips. Update then moves the player a fixed step every frame, first upward and then
 * downward. HideChildItem ends the jump, either one second after landing or as soon as any other
 * value arrives while the jump is running.
 */
using UnityEngine;
using System.Collections;

public class MoveFoxJump : MonoBehaviour {
	public PlayerAniController playerControl;
	[SerializeField] bool IsMove;
	bool IsPlayerMove;
	[SerializeField] bool IsFall;
	Transform PlayerTrans;
	public int CurrentAniType = 4;
	public AudioClip[] Clips;
	public float[] ClipTime;
	Vector3 MoveUp = new Vector3 (0, 0.15f, 0);
	Vector3 MoveDown = new Vector3 (0, -0.1f, 0);

	void Awake()
	{
		if (playerControl == null) playerControl = FindObjectOfType<PlayerAniController> ();
	}

	// Use this for initialization
	void Start () {
		PlayerTrans = playerControl.transform;
		playerControl.MoveComplete += HandleMoveComplete;
	}

	void HandleMoveComplete (object sender, int e) {
		// The value -1, or any value other than CurrentAniType, cancels a running jump. A repeat
		// of CurrentAniType during a jump matches no branch, so it is ignored.
		if (e == -1 && IsMove) {
			HideChildItem ();
		} else if (e == CurrentAniType && !IsMove) {
			if (Clips.Length > 0) {
				for (int i = 0; i < Clips.Length; i++) {
					// ClipTime is read at the same index as Clips, and each coroutine waits for
					// its own delay.
					StartCoroutine (PlaySound (Clips [i], ClipTime [i]));
				}
			}
			IsMove = true;
			IsFall = false;
			// IsPlayerMove is kept separate so that the landing pause can stop movement while
			// IsMove stays true, which still lets an incoming event cancel the jump.
			IsPlayerMove = true;
			playerControl.playerAni.SetBool("Fall", false);
			playerControl.playerAni.SetBool("Land", false);
		} else if (e != CurrentAniType && IsMove) {
			HideChildItem ();
		}
	}

	IEnumerator PlaySound(AudioClip sound, float time)
	{
		yield return new WaitForSeconds(time);
		playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play ();
	}

	// Update is called once per frame
	void Update () {
		if (IsMove && IsPlayerMove) {
			if (IsFall) {
				PlayerTrans.localPosition += MoveDown;
				// The steps are per frame, not per second. A climb from y=0 takes 47 frames
				// (7/0.15), and the fall back to -0.8 takes about 79 frames.
				if (PlayerTrans.localPosition.y <= -0.8f) {
					IsFall = false;
					IsPlayerMove = false;
					playerControl.playerAni.SetBool ("Land", true);
					// HideChildItem calls CancelInvoke, so an event during this one-second wait
					// cancels this call too.
					Invoke ("HideChildItem", 1.0f);
				}
			} else {
				PlayerTrans.localPosition += MoveUp;
				if (PlayerTrans.localPosition.y >= 7.0f) {
					IsFall = true;
					playerControl.playerAni.SetBool ("Fall", true);
				}
			}
		}
	}

	void HideChildItem()
	{
		IsMove = false;
		IsPlayerMove = false;
		CancelInvoke ();
		StopAllCoroutines ();
		playerControl.playerAni.SetBool ("Fall", false);
		playerControl.playerAni.SetBool ("Land", false);
	}

	void OnDestroy()
	{
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
