/*
 * Drives a prop tied to one player action. When PlayerAniController reports the move number in
 * CurrentAniType, it shows ChildItem, plays its animation, and schedules the item to hide after
 * MoveTime and a diamond to appear after ShowDiamondTime. A report of -1 or of any other move
 * cancels the pending timers and hides the item and diamond. IsMove keeps the start from repeating
 * while a run is active.
 */
using UnityEngine;

public class MoveItemParrotFour : MonoBehaviour {

	public PlayerAniController playerControl;

	public GameObject ChildItem;
	public Animator ChildAni;

	public GameObject Diamond;

	[SerializeField]
	private bool IsMove;

	/// <summary>
	/// The move number this object reacts to, compared with the int carried by MoveComplete.
	/// </summary>
	public int CurrentAniType=4;

	public float MoveTime=10;

	public float ShowDiamondTime=10;

	void Awake()
	{
		if (playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController> ();
		}
	}

	// Use this for initialization
	void Start () {
		playerControl.MoveComplete += HandleMoveComplete;
	}
	
	void HandleMoveComplete (object sender, int e)
	{
		// -1 ends an active run.
		if (e == -1 && IsMove) {
			IsMove = false;
			CancelInvoke ();
			if (ChildItem != null) {
				ChildItem.SetActive (false);
			}
			if (Diamond) {
				Diamond.SetActive (false);
			}
		} else if (e == CurrentAniType && !IsMove)
		{
			IsMove = true;
			if (ChildItem != null) {
				ChildItem.SetActive (true);
				ChildAni.SetTrigger ("Play");
			}
			Invoke ("HideChildItem", MoveTime);
			Invoke ("ShowDiamond", ShowDiamondTime);
		}
		else if(e!=CurrentAniType && (ChildItem!=null && ChildItem.activeSelf))
		{
			CancelInvoke();
			HideChildItem ();
		}
		else if (IsMove && e != CurrentAniType) {
			IsMove = false;
			CancelInvoke ();
			if (Diamond) {
				Diamond.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Replaces the item with the diamond.
	/// </summary>
	void ShowDiamond()
	{
		Diamond.SetActive (true);
		ChildItem.SetActive (false);
	}

	void HideChildItem () {
		IsMove = false;
		// Cancels only the pending diamond, so a hide that fires first keeps the diamond from
		// appearing later.
		CancelInvoke ("ShowDiamond");
		if (ChildItem != null) {
			ChildItem.SetActive (false);
		}
		Diamond.SetActive (false);
	}

	void OnDestroy()
	{
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
