/*
 * Runs a timed walk out and back, triggered by the player controller's MoveComplete event. When
 * the event matches, the handler shows Item, plays the clips and schedules three calls by delay:
 * MovePlayer, then MovePlayerBack, then HideChildItem. Update takes the player toward TargetPos
 * during the outward phase, and during the return phase it turns the player to face yaw 180 on
 * arrival. The three flags IsMove, PlayerIsMove and PlayerIsBack select which phase Update runs,
 * and HideChildItem clears all of them.
 */
using UnityEngine;
using System.Collections;

public class MoveKingKong2 : MonoBehaviour {
	public PlayerAniController playerControl;
	Transform PlayerTrans;
	public GameObject Item;
	public Transform FoxMovePos;
	public Transform FoxIdlePos;
	bool PlayerIsMove;
	bool PlayerIsBack;
	float moveSpeed = 3f;                   // move speed
	float rotateSpeed = 4f; 
	[SerializeField] bool IsMove;
	public int CurrentAniType = 4;
	public AudioClip[] Clips;
	public float[] ClipTime;
	Vector3 PlayVec;
	Vector3 TargetPos;
	Vector3 euler;
	public float MoveTime = 10;
	public float FoxMoveTime = 5;
	public float FoxBackTime = 5;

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
		if (e == -1 && IsMove) {
			HideChildItem ();
		} else if (e == CurrentAniType && !IsMove) {
			if (Clips.Length > 0) {
				for (int i = 0; i < Clips.Length; i++) {
					StartCoroutine (PlaySound (Clips [i], ClipTime [i]));
				}
			}
			IsMove = true;
			Item.SetActive (true);
			// All three delays are counted from this same moment, so with the defaults the walk
			// and the return both fire at 5 s and the reset fires at 10 s.
			Invoke ("MovePlayer", FoxMoveTime);
			Invoke ("MovePlayerBack", FoxBackTime);
			Invoke ("HideChildItem", MoveTime);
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

	void MovePlayer()
	{
		PlayerIsMove = true;
		playerControl.playerAni.SetBool ("Action2_Move", true);
		TargetPos = FoxMovePos.position;
	}

	void MovePlayerBack()
	{
		// The return reuses the same steering as the walk out, but with the idle point as
		// TargetPos and PlayerIsBack selecting the arrival turn in Update.
		TargetPos = FoxIdlePos.position;
		PlayerIsMove = false;
		PlayerIsBack = true;
	}

	// Update is called once per frame
	void Update () {
		if (IsMove) {
			if (PlayerIsMove) {
				// The check runs before the step, so the frame that comes within 0.1 still moves
				// once more.
				if (Vector3.Distance (PlayerTrans.position, TargetPos) <= 0.1f) {
					PlayerIsMove = false;
				}
				SetMoveRotate ();
			} else if (PlayerIsBack) {
				// The return uses a looser 0.2 radius, and inside it the player only turns.
				// Movement ends only once the yaw lands in the 179.5 to 180.5 window.
				if (Vector3.Distance (PlayerTrans.position, TargetPos) <= 0.2f) {
					RotatePlayer ();
					if (PlayerTrans.rotation.eulerAngles.y >= 179.5f) {
						if (PlayerTrans.rotation.eulerAngles.y <= 180.5f) {
							playerControl.playerAni.SetBool ("Action2_Move", false);
							PlayerIsBack = false;
						}
					}
				} else {
					SetMoveRotate ();
				}
			}
		}
	}

	void SetMoveRotate()
	{
		// The player advances along its current facing at 3 units per second rather than straight
		// at the target. The target is reached by the rotation below gradually bending the path.
		PlayVec = PlayerTrans.position + PlayerTrans.forward * moveSpeed * Time.deltaTime;
		PlayerTrans.position = PlayVec;
		// Setting TargetPos to the player's height makes the look direction horizontal, so the
		// player yaws without pitching.
		TargetPos.y = PlayerTrans.position.y;
		PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation, Quaternion.LookRotation(TargetPos-PlayerTrans.position), rotateSpeed * Time.deltaTime);
	}

	void RotatePlayer()
	{
		euler = PlayerTrans.rotation.eulerAngles;
		// Each frame closes 2*deltaTime of the remaining angle, about 3.3% at 60 fps, so the turn
		// slows as it nears 180.
		euler.y = Mathf.LerpAngle (euler.y, 180, 2f * Time.deltaTime);
		PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
	}

	void HideChildItem()
	{
		IsMove = false;
		Item.SetActive (false);
		CancelInvoke ();
		StopAllCoroutines ();
		PlayerIsMove = false;
		PlayerIsBack = false;
		playerControl.playerAni.SetBool ("Action2_Move", false);
	}

	void OnDestroy()
	{
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
