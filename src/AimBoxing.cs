/*
 * Moves this object toward TargetPos, or back to DefaultPos when IsBack is set, and points up to
 * two AimIK solvers at it from the pin. Once it is back at rest, it turns both solvers and itself
 * off. EatControl sets these fields and enables it again.
 */
using UnityEngine;

public class AimBoxing : MonoBehaviour {

    public RootMotion.FinalIK.AimIK aimIK;
    public RootMotion.FinalIK.AimIK aimIK2;
    public Transform pin;

    public Transform TargetPos;
    public Vector3 DefaultPos;

    public bool IsBack;

    /// <summary>
    /// This runs after animation, so the solver's aim transform and IK target override the animated
    /// pose on every frame.
    /// </summary>
    void LateUpdate()
    {
        if (aimIK != null)
        {
            aimIK.solver.transform.LookAt(pin.position);
            aimIK.solver.IKPosition = transform.position;
        }
        if (aimIK2 != null)
        {
            aimIK2.solver.transform.LookAt(pin.position);
            aimIK2.solver.IKPosition = transform.position;
        }
    }

    void Update()
    {
        if (IsBack)
        {
            // Slerp with t = deltaTime*5 covers only part of the remaining gap each frame (about
            // 0.083 at 60 fps), so it eases in but never lands exactly. The 0.01 threshold ends
            // the return.
            transform.position = Vector3.Slerp(transform.position, DefaultPos, Time.deltaTime*5f);
            if (Vector3.Distance(transform.position, DefaultPos) <= 0.01f)
            {
                Hide();
            }
        }
        else
        {
            if (TargetPos != null)
                transform.position = Vector3.Slerp(transform.position, TargetPos.position, Time.deltaTime * 5f);
        }
    }

    void Hide()
    {
        if (aimIK!=null)
        {
            aimIK.enabled = false;
        }
        if (aimIK2!=null)
        {
            aimIK2.enabled = false;
        }
        enabled = false;
    }
}
