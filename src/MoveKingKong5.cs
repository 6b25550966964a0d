/*
 * Drives a scripted swing sequence as a step machine in CurrentStep, started by the player
 * controller's MoveComplete event. The player walks from IdlePos to MovePos, turns to yaw 270,
 * runs to SwingPos and is parented to the swinging PlayerParent with hand IK on. After the swing
 * the player is released near x 0, drops to y -1.69 and lands with an effect and a camera shake.
 * Then the player walks back to IdlePos and turns to yaw 180. HideChildItem undoes every change:
 * IK, parent, animator flags, music and objects.
 */
using UnityEngine;

public class MoveKingKong5 : MonoBehaviour {
	public PlayerAniController playerControl;
	public MoveKingKongHand HandControl;
	public ShakeCamera CameraShake;
	public GameObject Item;
	public GameObject ItemEffect;
	public Animator ItemAni;
	[SerializeField] bool IsMove;
	float ShakeSpeed;
	float SwingTime;
	[SerializeField] Transform PlayerTrans;
	public Transform PlayerParent;
	public Transform PlayerIdleParent;
	public Transform MovePos;
	public Transform SwingPos;
	public Transform IdlePos;
	public AudioSource AudioMusic;
	public AudioClip[] Clips;
	Vector3 euler;
	Vector3 idleEuler;
	public int CurrentAniType = 4;
	/// <summary>
	/// -1 makes Update's switch do nothing even while IsMove is true. This is used for the pause
	/// between landing and the invoked MovePlayerBack.
	/// </summary>
	[SerializeField] int CurrentStep = -1;
	float moveSpeed = 2f;                   // move speed
	Vector3 TargetPos = Vector3.zero;  
	Vector3 MoveTargetPos = Vector3.zero;
	float rotateSpeed = 4f;  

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
			IsMove = true;
			Item.SetActive (true);
			AudioMusic.Play ();
			MovePlayer ();
		} else if (e != CurrentAniType && IsMove) {
			HideChildItem ();
		}
	}

	void PlaySound(AudioClip sound)
	{
		playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play ();
	}

	void MovePlayer()
	{
		// The clip indices used are 0 at the start, 1 for the run to the swing, 2 for the roll and
		// 3 for the return, so Clips needs at least four entries.
		PlaySound (Clips [0]);

		// 设置玩家的位置和朝向
		PlayerTrans.position = IdlePos.position;
		PlayerTrans.rotation = IdlePos.rotation;
		// The speed is reset here because step 3 raises it to 8 and a previous run may have left
		// it there.
		moveSpeed = 2f;
		CurrentStep = 1;
		TargetPos = MovePos.position;
		// TargetPos has its height overwritten each frame for facing, so MoveTargetPos keeps the real
		// point that movement heads toward.
		MoveTargetPos = MovePos.position;
		playerControl.playerAni.SetBool ("action5_move", true);
	}

	void MovePlayerToSwing()
	{
		PlaySound (Clips [1]);
		moveSpeed = 8f;
		CurrentStep = 3;
		TargetPos = SwingPos.position;
		MoveTargetPos = SwingPos.position;
	}

	void MovePlayerBack()
	{
		PlaySound (Clips [3]);
		moveSpeed = 2f;
		CurrentStep = 6;
		TargetPos = IdlePos.position;
		MoveTargetPos = IdlePos.position;
	}

	// Update is called once per frame
	void Update () {
		if (IsMove) {
			switch (CurrentStep) {
			case 1: 
				if (Vector3.Distance (PlayerTrans.position, TargetPos) <= 0.1f) {
					// The step changes, but this frame still calls SetMoveRotate once more.
					CurrentStep = 2;
				}
				SetMoveRotate ();
				break;
			case 2:
				// The run to the swing starts only when the yaw is inside the 269.5 to 270.5
				// window. RotatePlayer closes 4*deltaTime of the gap per frame to get there.
				if (PlayerTrans.rotation.eulerAngles.y >= 269.5f) {
					if (PlayerTrans.rotation.eulerAngles.y <= 270.5f) {
						playerControl.playerAni.SetBool ("action5_step", true);
						MovePlayerToSwing ();
					}
				}
				RotatePlayer ();
				break;
			case 3: 
				if (Vector3.Distance (PlayerTrans.position, TargetPos) <= 0.1f) {
					playerControl.playerAni.SetBool ("action5_step", false);
					HandControl.IsSetIK = true;
					// SetParent keeps the world position, so the player stays where it stopped and
					// from then on follows the swinging parent.
					PlayerTrans.SetParent (PlayerParent);
					ItemAni.SetBool ("Move", true);
					CurrentStep = 4;
				}
				SetMoveRotate ();
				break;
			case 4:
				if (ShakeSpeed < 1.5f) {
					// The increase is per frame, so from 0 it takes 300 frames to reach 1.5, about
					// 5 s at 60 fps. After that, SwingTime counts seconds.
					ShakeSpeed += 0.005f;
					ItemAni.SetFloat ("MoveSpeed", ShakeSpeed);
					ItemAni.SetFloat ("MoveExtent", ShakeSpeed);
				} else {
					SwingTime += Time.deltaTime;
					if (SwingTime >= 2) {
						float PosX = PlayerTrans.position.x;
						// The player lets go only while its x lies within ±1. If the swing never
						// passes there, this step keeps waiting.
						if (PosX >= -1.0f && PosX <= 1.0f) {
							HandControl.IsSetIK = false;
							PlayerTrans.SetParent(PlayerIdleParent);
							Item.SetActive (false);
							PlayerTrans.rotation = Quaternion.Euler (0f, 180f, 0f);
							// The drop target is straight below the release point, so the distance
							// check in step 5 measures only the fall.
							TargetPos = new Vector3 (PlayerTrans.position.x, -1.69f, PlayerTrans.position.z);
							MoveTargetPos = new Vector3 (PlayerTrans.position.x, -1.69f, PlayerTrans.position.z);
							moveSpeed = 1f;
							CurrentStep = 5;
							moveSpeed = 2f;
							playerControl.playerAni.SetBool ("action5_roll", true);
							PlaySound (Clips [2]);
						}
					}
				}
				break;
			case 5: 
				if (Vector3.Distance (PlayerTrans.position, TargetPos) <= 0.1f) {
					// Setting -1 keeps the player still during the one-second delay before
					// MovePlayerBack.
					CurrentStep = -1;
					playerControl.playerAni.SetBool ("action5_land", true);
					ItemEffect.SetActive (true);
					ItemEffect.transform.position = PlayerTrans.position;
					CameraShake.shake ();
					Invoke ("MovePlayerBack", 1.0f);
				}
				// SetMoveDown moves the player straight down at moveSpeed units per second.
				SetMoveDown ();
				break;
			case 6: 
				if (Vector3.Distance (PlayerTrans.position, TargetPos) <= 0.1f) {
					CurrentStep = 7;
				}
				SetMoveRotate ();
				break;
			case 7: 
				if (PlayerTrans.rotation.eulerAngles.y >= 179.5f) {
					if (PlayerTrans.rotation.eulerAngles.y <= 180.5f) {
						playerControl.playerAni.SetBool ("action5_move", false);
						CurrentStep = -1;
						HideChildItem ();
					}
				}
				RotatePlayerIdle ();
				break;
			}
		}
	}

	/// <summary>
	/// 设置玩家看向下一个目标点和向目标点移动
	/// 将玩家的位置设为当前位置向下一个目标点以恒定速度移动,再根据目标点和移动点之间的方向设置玩家的位置
	/// </summary>
	void SetMoveRotate()
	{
		// MoveTowards never overshoots, so the 0.1 distance checks in steps 1, 3 and 6 are
		// reliably met.
		PlayerTrans.position = Vector3.MoveTowards (PlayerTrans.position, MoveTargetPos,  moveSpeed * Time.deltaTime);
		TargetPos.y = PlayerTrans.position.y;
		// At 60 fps, rotateSpeed 4 turns the player about 6.7% of the remaining angle toward the
		// target each frame.
		PlayerTrans.rotation = Quaternion.Lerp(PlayerTrans.rotation, Quaternion.LookRotation(TargetPos-PlayerTrans.position), rotateSpeed * Time.deltaTime);
	}

	void SetMoveDown()
	{
		PlayerTrans.position += Vector3.down * moveSpeed * Time.deltaTime;
	}

	void RotatePlayer()
	{
		euler = PlayerTrans.rotation.eulerAngles;
		euler.y = Mathf.LerpAngle (euler.y, 270, 4f * Time.deltaTime);
		PlayerTrans.rotation = Quaternion.Euler(0, euler.y, 0);
	}

	void RotatePlayerIdle()
	{
		idleEuler = PlayerTrans.rotation.eulerAngles;
		// The lerp factor here is 1 instead of 4, so the final turn to idle is slower than the
		// turn at MovePos.
		idleEuler.y = Mathf.LerpAngle (idleEuler.y, 180, 1f * Time.deltaTime);
		PlayerTrans.rotation = Quaternion.Euler(0, idleEuler.y, 0);
	}

	void HideChildItem()
	{
		IsMove = false;
		CurrentStep = -1;
		if (HandControl.IsSetIK) HandControl.IsSetIK = false;
		ShakeSpeed = 0f;
		SwingTime = 0f;
		CancelInvoke ();
		StopAllCoroutines ();
		AudioMusic.Stop ();
		playerControl.playerAni.SetBool ("action5_step", false);
		playerControl.playerAni.SetBool ("action5_roll", false);
		playerControl.playerAni.SetBool ("action5_land", false);
		// The player is taken off the swinging parent before ResetPlayerIdlePos, so the reset is
		// not applied under the moving swing.
		if (PlayerTrans.parent == PlayerParent) PlayerTrans.SetParent (PlayerIdleParent);
		playerControl.ResetPlayerIdlePos ();
		Item.SetActive (false);
		ItemEffect.SetActive (false);
	}

	void OnDestroy()
	{
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
