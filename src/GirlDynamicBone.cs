/*
 * Turns off every DynamicBone on the player when the action numbered CurrentAniType completes,
 * then turns them back on MoveTime seconds later.
 */
using UnityEngine;

public class GirlDynamicBone : MonoBehaviour 
{
	public PlayerAniController playerControl;
    public int CurrentAniType = 4;
    public DynamicBone[] bones;

    public float MoveTime = 10.0f;

	[SerializeField]
	private bool IsMove = false;

	void Awake()
	{
		if (playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		bones = playerControl.GetComponents<DynamicBone> ();
	}

	void Start () 
	{
		playerControl.MoveComplete += HandleMoveComplete;
	}

	void HandleMoveComplete (object sender, int e)
	{
		if (e == CurrentAniType) {
			// IsMove ignores repeat events until ShowBones runs, so the timer is not restarted.
			if (!IsMove) {
				IsMove = true;
				foreach (var item in bones) 
				{
					item.enabled = false;
				}
				Invoke ("ShowBones", MoveTime);
			}
		}
	}

	//骨骼动态回来
	void ShowBones()
	{
		foreach (var item in bones) 
		{
			item.enabled = true;
		}
		IsMove = false;
	}

}
