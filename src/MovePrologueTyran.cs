/*
 * Plays the prologue entrance when MoveComplete reports -1: it shakes the camera, snaps the player
 * to StartPos and tweens it along Path's waypoints for MoveTime seconds with the enter sound.
 * MoveEnd then clears the Prologue animator flag and resets rotation and idle position, and Roar
 * plays RoarDelayTime seconds later.
 */
using UnityEngine;
using InControl;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class MovePrologueTyran : MonoBehaviour {

    public PlayerAniController playerControl;
    public ShakeCamera CameraShake;
    public Transform StartPos;
    public DOTweenPath Path;
    public AudioClip EnterSound;
    public AudioClip RoarSound;
    public float MoveTime;
    public float RoarDelayTime;

    private void Awake()
	{
		if (playerControl == null)
		{
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		playerControl.MoveComplete += HandleMoveComplete;
    }

	private void HandleMoveComplete(object sender, int e)
    {
		if (e == -1)
        {
            CameraShake.setShakeTime = 5.0f;
            CameraShake.shake();
            playerControl.playerAni.SetBool("Prologue", true);
            // Killing running tweens first keeps an earlier tween from overriding the snap to
            // StartPos.
            playerControl.transform.DOKill();
            playerControl.transform.localPosition = StartPos.localPosition;
            playerControl.transform.localRotation = StartPos.localRotation;
            // Catmull-Rom curve through the waypoints at constant speed, looking slightly ahead
            // along the path, with position free and X and Z rotation locked so the player only
            // turns about Y.
            playerControl.transform.DOPath(Path.wps.ToArray(), MoveTime, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill(true)
                    .SetLookAt(0.01f).SetOptions(AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z).SetAutoKill(true).SetEase(Ease.Linear);
            playerControl.PlayAudio(EnterSound, true);
            Invoke("MoveEnd", MoveTime);
        }
    }

    private void MoveEnd()
    {
        playerControl.transform.rotation = Quaternion.Euler(Vector3.zero);
        playerControl.playerAni.SetBool("Prologue", false);
        playerControl.ResetPlayerIdlePos();
        Invoke("Roar", RoarDelayTime);
    }

    private void Roar()
    {
        playerControl.PlayAudio(RoarSound, true);
    }
}
