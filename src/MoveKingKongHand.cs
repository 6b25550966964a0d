/*
 * Pins both hands of the animated character to LeftHandPos and RightHandPos at full weight while
 * IsSetIK is true. It sets the IK weights to 0 otherwise, which releases the hands. MoveKingKong5
 * switches IsSetIK on when the player reaches the swing and off when the player lets go or the
 * sequence is reset.
 */
using UnityEngine;

public class MoveKingKongHand : MonoBehaviour {
	public Animator animator;
	public Transform LeftHandPos;
	public Transform RightHandPos;
	public bool IsSetIK;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Unity calls this during the Animator's IK pass. The weights are written every call, so
	/// clearing IsSetIK takes effect on the next pass.
	/// </summary>
	void OnAnimatorIK (int layerIndex) {
		if (IsSetIK) {
			animator.SetIKPosition (AvatarIKGoal.LeftHand, LeftHandPos.position);
			animator.SetIKRotation (AvatarIKGoal.LeftHand, LeftHandPos.rotation);

			animator.SetIKPosition (AvatarIKGoal.RightHand, RightHandPos.position);
			animator.SetIKRotation (AvatarIKGoal.RightHand, RightHandPos.rotation);

			animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, 1);
			animator.SetIKRotationWeight (AvatarIKGoal.LeftHand, 1);

			animator.SetIKPositionWeight (AvatarIKGoal.RightHand, 1);
			animator.SetIKRotationWeight (AvatarIKGoal.RightHand, 1);
		} else {
			animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, 0);
			animator.SetIKRotationWeight (AvatarIKGoal.LeftHand, 0);

			animator.SetIKPositionWeight (AvatarIKGoal.RightHand, 0);
			animator.SetIKRotationWeight (AvatarIKGoal.RightHand, 0);
		}
	}
}
