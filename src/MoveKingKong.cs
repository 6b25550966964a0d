/*
 * Runs the same event-driven jump as the fox version. On landing it also shakes the camera and
 * shows Item until the reset. HandleMoveComplete starts the jump, and Update steps the player up
 * to y 7 and then down to y -0.8. HideChildItem runs one second after landing, or at once when an
 * event cancels the jump, and it hides Item, stops the scheduled calls and coroutines and clears
 * the animator flags.
 */
using UnityEngine;
using System.Collections;

public class MoveKingKong : MonoBehaviour {
	public PlayerAniController playerControl;
	public ShakeCamera CameraShake;
	public GameObject Item;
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
		// A jump only starts while idle. After that, -1 or any different value reported during the
		// jump resets it immediately.
		if (e == -1 && IsMove) {
			HideChildItem ();
		} else if (e == CurrentAniType && !IsMove) {
			if (Clips.Length > 0) {
				for (int i = 0; i < Clips.Length; i++) {
					// Each clip plays after its matching ClipTime delay, so ClipTime needs at
					// least as many entries as Clips.
					StartCoroutine (PlaySound (Clips [i], ClipTime [i]));
				}
			}
			IsMove = true;
			IsFall = false;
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
				// The landing block runs only once per jump, because it clears IsPlayerMove, and
				// Update then stops moving the player.
				if (PlayerTrans.localPosition.y <= -0.8f) {
					IsFall = false;
					IsPlayerMove = false;
					playerControl.playerAni.SetBool ("Land", true);
					CameraShake.shake ();
					// Item stays visible during the one-second wait and is hidden again in
					// HideChildItem.
					Item.SetActive (true);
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
		// HideChildItem hides Item even when the jump ends before the landing.
		Item.SetActive (false);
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
