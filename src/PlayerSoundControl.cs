/*
 * Plays head-touch sounds through the PlayerAniController found at Start. For a click, or a head
 * touch on a cat, it first moves that controller's repeat state machine into PlayAction, which
 * stops listening and speaking until the player can speak again.
 */
using UnityEngine;

public class PlayerSoundControl : MonoBehaviour {

	public PlayerAniController PlayerControl;

	[Header("HeadSound__________")]
	public AudioClip ClickHeadAudio;
    public AudioClip HeadAudio1;
    public AudioClip HeadStarAudio;

	// Use this for initialization
	void Start () {
        if (PlayerControl == null)
        {
			PlayerControl = GetComponent<PlayerAniController>();
        }
	}
	

	public void ClickHeadSound()
    {
		PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		PlayerControl.PlayAudio( ClickHeadAudio, true, true);
    }

	// 0 正对“你”， 1 对着别的地方
	public void HeadSound(int type = 0)
    {
		if (PlayerControl.CurrentPlayerType == PlayerAniController.PlayerType.Cat)
        {
			PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
			PlayerControl.PlayAudio(HeadAudio1, false, false);
		}
		else
        {
            // 不是猫咪第一次摸头音效
            if (PlayerControl.AudioSet.isPlaying && PlayerControl.AudioSet.clip == HeadStarAudio)
            {
                return;
            }

			PlayerControl.PlayAudio(HeadAudio1, false, false);
        }
    }

	// 第二次摸头音效
	public void HeadStarSound()
    {
        PlayerControl.PlayAudio(HeadStarAudio, false, false);
    }
}
