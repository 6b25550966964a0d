/*
 * Plays a juggling routine when the player controller's MoveComplete event reports this object's
 * animation type. It schedules the delayed sounds, shows and triggers the child prop, and triggers
 * the player's "Juggle" animation. HideChildItem hides the prop after MoveTime. A report of -1 or
 * of any other type cancels the pending sounds and the hide.
 */
using UnityEngine;
using System.Collections;

public class MoveItemClownJuggle : MonoBehaviour {

	public PlayerAniController playerControl;
	public GameObject ChildItem;
	public Animator ChildAni;

	[SerializeField]
	private bool IsMove = false;
	public AudioClip[] Clips;
	public float[] ClipTime;
	public int CurrentAniType = 4;
	public float MoveTime = 10f;
	
	void Awake () {
		if(playerControl == null)
		{
			playerControl = FindObjectOfType(typeof(PlayerAniController)) as PlayerAniController;
		}
	}
	
	void Start () {
		playerControl.MoveComplete += HandleMoveComplete;		
	}

	void HandleMoveComplete (object sender, int e)
	{
		if (e == -1 && IsMove) {
			IsMove = false;
			CancelInvoke();
			StopAllCoroutines();
			if(ChildItem != null)
			{
				ChildItem.SetActive(false);
			}
			return;
		}
		if (e == CurrentAniType) {
			// Repeated reports during a routine are ignored until IsMove is cleared.
			if (!IsMove) {
				if(Clips.Length > 0)
				{
					for(int i=0;i<Clips.Length;i++)
					{
						// ClipTime is read by the same index, so it needs at least as many entries
						// as Clips. Each clip plays after its own delay.
						StartCoroutine(PlaySound(Clips[i],ClipTime[i]));
					}
				}

				IsMove = true;
				if(ChildItem != null)
				{
					ChildItem.SetActive(true);
					ChildAni.SetTrigger("Play");
				}
				Invoke("HideChildItem",MoveTime);
				playerControl.playerAni.SetTrigger("Juggle");
			}
		} else {
			if(ChildItem != null && ChildItem.activeSelf)
			{
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
				ChildItem.SetActive(false);
			}
			else if(IsMove)
			{
				IsMove = false;
				CancelInvoke();
				StopAllCoroutines();
			}
		}
	}

	IEnumerator PlaySound(AudioClip sound, float time)
	{
		yield return new WaitForSeconds (time);
		playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play ();
	}

	void HideChildItem()
	{
		IsMove = false;
		if(ChildItem != null)
		{
			ChildItem.SetActive(false);
		}
	}

	void OnDestroy()
	{
		// The handler is removed here so the controller does not call into a destroyed object.
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
