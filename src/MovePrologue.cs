/*
 * Replays the opening walk each time the controller reports -1: it snaps the player to StartPos,
 * drives it along the waypoints of Path for MoveTime seconds, then returns it to idle.
 */
using DG.Tweening;
using UnityEngine;

public class MovePrologue : MonoBehaviour
{
    public PlayerAniController playerControl;
    public Transform StartPos;
    public DOTweenPath Path;
    public float MoveTime;
    void Awake()
    {
        if (playerControl == null)
        {
            playerControl = FindObjectOfType<PlayerAniController>();
        }
        playerControl.MoveComplete += HandleMoveComplete;
    }

    void HandleMoveComplete(object sender, int e)
    {
        if (e == -1)
        {
            playerControl.playerAni.SetBool("Prologue", true);
            // Killing earlier tweens first lets a repeated -1 restart the path from the start.
            playerControl.transform.DOKill();
            playerControl.transform.localPosition = StartPos.localPosition;
            playerControl.transform.localRotation = StartPos.localRotation;
            // X and Z rotation are locked, so SetLookAt only turns the player around its vertical
            // axis.
            playerControl.transform.DOPath(Path.wps.ToArray(), MoveTime, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill().SetLookAt(0.01f).SetOptions(AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z).SetAutoKill();
            Invoke("MoveEnd", MoveTime);
        }
    }

    void MoveEnd()
    {
        playerControl.transform.rotation = Quaternion.Euler(Vector3.zero);
        playerControl.playerAni.SetBool("Prologue", false);
        playerControl.ResetPlayerIdlePos();
    }

}
