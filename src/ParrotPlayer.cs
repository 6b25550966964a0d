/*
 * Routes PlayerAniController events into two Animators. Move numbers 1 to 5 start actions on the
 * parrot and set matching states on the stick, touch numbers 1 to 7 start touch reactions, and
 * listen codes 0 to 3 toggle Listen and Speak. Awake finds the controller when none is assigned,
 * OnEnable snaps the parrot to the controller's PlayerPos, Start subscribes and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

public class ParrotPlayer : MonoBehaviour {
	public PlayerAniController playerControl;

	public Animator PlayerAni;
	public Animator StickAni;

	void Awake()
	{
		if (playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController> ();
		}
	}

	/// <summary>
	/// Runs after Awake, so playerControl has already been found; each re-enable puts the parrot
	/// back at PlayerPos with zero local rotation.
	/// </summary>
	void OnEnable()
	{
		transform.position = playerControl.PlayerPos.position;
		transform.localRotation = Quaternion.Euler (Vector3.zero);
	}

	// Use this for initialization
	void Start () {
		playerControl.MoveComplete += HandleMoveComplete;
		playerControl.TouchCall +=HandleTouchComplete;
		playerControl.ListenCall += HandleListen;
	}

	public void EnterSceneEnd()
	{
	}
		
	void OnDestroy () {
		if (playerControl != null) {
			playerControl.MoveComplete -= HandleMoveComplete;
			playerControl.TouchCall -= HandleTouchComplete;
			playerControl.ListenCall -= HandleListen;
		}
	}

	void HandleMoveComplete (object sender, int e)
	{
		if (e == -1) {
		} else if (e >=1&&e <=5) {
			// EnterAction fires only when layer 0 is neither in a BigAction-tagged state nor
			// moving into one, so a big action is not interrupted; ActionType is updated in either
			// case.
			AnimatorStateInfo currentStateInfo = PlayerAni.GetCurrentAnimatorStateInfo(0);
			if (!currentStateInfo.IsTag ("BigAction")) {
				if (PlayerAni.IsInTransition (0)) {
					AnimatorStateInfo nextStateInfo = PlayerAni.GetNextAnimatorStateInfo (0);
					if (nextStateInfo.IsTag ("BigAction")) {
						//default：不做处理
					} else {
						PlayerAni.SetTrigger ("EnterAction");
					}
				} else {
					PlayerAni.SetTrigger ("EnterAction");
				}
			}
			PlayerAni.SetInteger("ActionType", e);
			// The stick has its own states for moves 1 and 5; other moves send it to idle unless
			// it is already in an Idle-tagged state.
			if (e == 1) {
				StickAni.SetTrigger ("action_1");
			} else if (e == 5) {
				StickAni.SetTrigger ("action_5");
			} else if (!StickAni.GetCurrentAnimatorStateInfo (0).IsTag ("Idle")) {
				StickAni.SetTrigger ("idle");
			}
		}
	}
	void HandleTouchComplete (object sender, int e)
	{
		if (e >=1 && e<=7) {
			//处理不动的交互事件
			PlayerAni.SetInteger ("TouchType", e);
			PlayerAni.SetTrigger ("EnterTouch");
		}
	}

	void HandleListen (object sender, int e)
	{
		// 0 and 1 start and stop listening, 2 and 3 start and stop speaking, and other codes are
		// ignored.
		if (e == 0) {
			PlayerAni.SetBool ("Listen", true);
		} else if (e == 1) {
			PlayerAni.SetBool ("Listen", false);
		} else if (e == 2) {
			PlayerAni.SetBool ("Speak", true);
		} else if (e == 3) {
			PlayerAni.SetBool ("Speak", false);
		}
	}

	//处理动作
	void HandleMove (object sender, int e)
	{
		if (e == -1) {
		} else if (e == 0) {
		} else if (e == 1) {
			transform.position = playerControl.PlayerPos.position;
			transform.rotation = playerControl.PlayerPos.rotation;
		}
	}
}
