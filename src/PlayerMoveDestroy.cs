using UnityEngine;

public class PlayerMoveDestroy : MonoBehaviour
{
    [Header("Speed ----------")]
    public float velocity = 10;
    [HideInInspector]
    public float onWallvelocity = 5;
    public float jumpVelocity = 5;
    [SerializeField]
    private float velocityLimit = -8;
    [HideInInspector]
    public float velocityLimitMax = -8;
    [HideInInspector]
    public float velocityLimitMin = -0.5f;
    [HideInInspector]
    public float jumpDecrease = 2;
    private Animator playerAnimator;
    private Rigidbody rig;
    public float velocityCurrent;
    private float jumpTime;
    [Header("JudgeValue -----------")]
    public bool IsJump;
    public int JumpCount;
    public bool IsOnWall;
    public bool IsForwardCollision;
    [Header("Effect ----------")]
    public GameObject DustJump;
    public GameObject DustDoubleJump;
    [Header("Audio -----------")]
    public AudioSource AudioSet;
    public AudioClip MoveClip;
    public AudioClip MoveClip2;
    public AudioClip JumpClip;
    public AudioClip AttackClip;
    public AudioClip AttackDownClip;
    #region Feet Grounding
    /*** **********************
    A P P E N D I X   C  -  FEET GROUNDING
	********************** ***/

    [Header("Feet Ground")]
    private Vector3 rightFootPosition;
    [Header("Feet Ground")]
    private Vector3 leftFootPosition;
    [Header("Feet Ground")]
    private Vector3 rightFootIkPosition;
    [Header("Feet Ground")]
    private Vector3 leftFootIkPosition;
    private Quaternion leftFootIkRotation;
    private Quaternion rightFootIkRotation;
    private float lastPelvisPositionY;
    private float lastRightFootPositionY;
    private float lastLeftFootPositionY;

    /*** **********************
	 I N S P E C T O R - P U B L I C    V A R I A B L E S
	********************** ***/

    public bool enableFeetIK = true;

[SerializeField]
[Range(0, 2f)]
    private float heightFromGroundRaycast = 1.14f; // Raise it up

    [SerializeField]
[Range(0, 2f)]
    private float raycastDownDistance = 1.5f; // Distance to raycast back to the ground

    [SerializeField]
    private LayerMask environmentLayer; // The layer that we want our player to detect

    [SerializeField]
    private float pelvisOffset = 0f; // The character body offseter

    [SerializeField]
[Range(0, 1f)]
    private float pelvisUpAndDownSpeed = 0.28f; // The speed at which the pelvis will try to match the terrain

    [SerializeField]
[Range(0, 1f)]
    private float feetToIkPositionSpeed = 0.5f; // Same as above but for adjusting our feet to the terrain

    public string leftFootAnimVariableName = "LeftFootCurve";
    public string rightFootAnimVariableName = "RightFootCurve";

    public bool useProIkFeature = false;
    public bool showSolverDebug = true; // Show the debug Gizmos

    /***********************
	 E N D    O F    I N S P E C T O R    V A R I A B L E S
	***********************/

    /***********************
	 P Y S I C S    M A I N    M E T H O D
	***********************/
    void FixedUpdate()
    {
        InControl.TwoAxisInputControl leftStick = InControl.InputManager.ActiveDevice.LeftStick;
        float h = leftStick.X;
        float v = leftStick.Y;
		Move(h, v);
        // Move has already run by this point, so it needs the Animator and Rigidbody present
        // whatever these checks return.
        if (enableFeetIK == false) { return; }
        if (playerAnimator == null) { return; }

        AdjustFeetTarget(ref rightFootPosition, HumanBodyBones.RightFoot);
        AdjustFeetTarget(ref leftFootPosition, HumanBodyBones.LeftFoot);

        FeetPositionSolver(rightFootPosition, ref rightFootIkPosition, ref rightFootIkRotation); // Handle the solver for right leg
        FeetPositionSolver(leftFootPosition, ref leftFootIkPosition, ref leftFootIkRotation); //Handle the solver for left leg
    }
    /***********************
	 E N D    O F    P H Y S I C S    M A I N    M E T H O D
	***********************/

    /*** ***********************
     U T I L I T Y    M E T H O D S
     ********************** ***/


    /// <summary>
    /// This method will check the position of the foot and then convert it to world space
    /// </summary>
    /// <param name="feetPositions"></param>
    /// <param name="foot"></param>
    private void AdjustFeetTarget(ref Vector3 feetPositions, HumanBodyBones foot)
    {
        feetPositions = playerAnimator.GetBoneTransform(foot).position; // Bring foot from local to global position
        // The ray starts heightFromGroundRaycast above the pivot at the foot's XZ. Its length adds
        // raycastDownDistance, so with 1.14 and 1.5 it is 2.64 long and reaches 1.5 below the
        // pivot.
        feetPositions.y = transform.position.y + heightFromGroundRaycast; //Get the Y position of the player and adjust it accordingly
    }


    /// <summary>
    /// This method will cast the ray down to hit the ground and detect the environment layer, then it will adjust the feet
    /// </summary>
    /// <param name="fromSkyPosition"></param>
    /// <param name="feetIkPosition"></param>
    /// <param name="feetIkRotations"></param>
    private void FeetPositionSolver(Vector3 fromSkyPosition, ref Vector3 feetIkPosition, ref Quaternion feetIkRotations)
    {
        // Raycast handling section:
        if (showSolverDebug) // Optional debug to enable in inspector, it draws the ray in the scene view
            Debug.DrawLine(fromSkyPosition, fromSkyPosition + Vector3.down * (raycastDownDistance + heightFromGroundRaycast), Color.red);

        RaycastHit feetOutHit; 

        if (Physics.Raycast (fromSkyPosition, Vector3.down, out feetOutHit, raycastDownDistance + heightFromGroundRaycast, environmentLayer)) { // Cast ray down from above the foot and if environment is below:

            feetIkPosition = fromSkyPosition;
            // pelvisOffset is added here to each foot target height.
            feetIkPosition.y = feetOutHit.point.y + pelvisOffset; 

            // Tilts the character's rotation to the slope normal, so the foot keeps the
            // character's facing.
            feetIkRotations = Quaternion.FromToRotation (Vector3.up, feetOutHit.normal) * transform.rotation;  // Finding the rotation from normal of the slope and cut off excess through player rotation
            
            return;
        }

        // Only the position is reset; the rotation keeps its last value.
        feetIkPosition = Vector3.zero; // Reset foot ik position for other foot

    }


    /*** ***********************
    E N D    O F    U T I L I T Y    M E T H O D S
     ********************** ***/


    /*** ***********************
     I nverse   K I N E M A T I C   M E T H O D
	********************** ***/

    /// <summary>
    /// This method is a Unity specific method, it will work directly with IK System. (Remember to check off I K Pass in animator)
    /// This is where all our magic happens
    /// </summary>
    /// <param name="layerIndex"></param>
    private void OnAnimatorIK(int layerIndex)
    {
        if(enableFeetIK == false) { return; }
        if(playerAnimator == null) { return; }

        MovePelvisHeight(); // Lower our pelvis only if below our feet

        // Right foot ik position and rotation -- utilize the pro features
        playerAnimator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1); // Set the weight of the IK compared to animation

        if (useProIkFeature) {
            // The rotation weight comes from an animator float parameter found by name, so that
            // parameter must exist in the controller.
            playerAnimator.SetIKRotationWeight(AvatarIKGoal.RightFoot, playerAnimator.GetFloat(rightFootAnimVariableName)); // This allows the blending of rotation weight and it's just a cool effect you have ok

        }

        MoveFeetToIkPoint(AvatarIKGoal.RightFoot, rightFootIkPosition, rightFootIkRotation, ref lastRightFootPositionY); // This handles our ik positions

        // Left foot ik position and rotation -- utilize the pro features
        playerAnimator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1); // Set the weight of the IK compared to animation

        if (useProIkFeature) {
            playerAnimator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, playerAnimator.GetFloat(leftFootAnimVariableName)); // This allows the blending of rotation weight and it's just a cool effect you have ok
        }

        MoveFeetToIkPoint(AvatarIKGoal.LeftFoot, leftFootIkPosition, leftFootIkRotation, ref lastLeftFootPositionY); // This handles our ik positions
    }


    /// <summary>
    /// This method is the place we set our foot onto the ik pass
    /// </summary>
    /// <param name="foot"></param>
    /// <param name="positionIkHolder"></param>
    /// <param name="rotationIkHolder"></param>
    /// <param name="lastFootPositionY"></param>
    private void MoveFeetToIkPoint(AvatarIKGoal foot, Vector3 positionIkHolder, Quaternion rotationIkHolder, ref float lastFootPositionY)
    {
        Vector3 targetIkPosition = playerAnimator.GetIKPosition(foot);

        // Vector3.zero marks "no ground under this foot". In that case the animated IK position is
        // reapplied at weight 1 and the rotation is left alone.
        if (positionIkHolder != Vector3.zero)
        {

            targetIkPosition = transform.InverseTransformPoint(targetIkPosition);
            positionIkHolder = transform.InverseTransformPoint(positionIkHolder);

            // Works in the character's local space, so the offset follows its up axis. Each pass
            // moves the foot height feetToIkPositionSpeed of the remaining way. With 0.5, going
            // from 0 toward 0.2 gives 0.1, then 0.15, then 0.175.
            float yVariable = Mathf.Lerp(lastFootPositionY, positionIkHolder.y, feetToIkPositionSpeed);
            targetIkPosition.y += yVariable;

            lastFootPositionY = yVariable;

            targetIkPosition = transform.TransformPoint(targetIkPosition);


            playerAnimator.SetIKRotation(foot, rotationIkHolder);

        }


        playerAnimator.SetIKPosition(foot, targetIkPosition);
    }

    private void MovePelvisHeight()
    {

        // A zero lastPelvisPositionY also counts as "not yet set". If either foot found no ground,
        // the pelvis follows the animation and the tracked height restarts from it.
        if (rightFootIkPosition == Vector3.zero || leftFootIkPosition == Vector3.zero || lastPelvisPositionY == 0)
        {
            lastPelvisPositionY = playerAnimator.bodyPosition.y;
            return;
        }

        float lOffsetPosition = leftFootIkPosition.y - transform.position.y;
        float rOffsetPosition = rightFootIkPosition.y - transform.position.y;


        // Uses the lower foot, so the pelvis drops far enough for that foot to reach. Example:
        // left -0.3 and right 0.1 gives -0.3.
        float totalOffset = (lOffsetPosition < rOffsetPosition) ? lOffsetPosition : rOffsetPosition;

        Vector3 newPelvisPosition = playerAnimator.bodyPosition + Vector3.up * totalOffset;

        // Moves pelvisUpAndDownSpeed of the way from the last height each pass, 0.28 with the
        // default.
        newPelvisPosition.y = Mathf.Lerp(lastPelvisPositionY, newPelvisPosition.y, pelvisUpAndDownSpeed);

        playerAnimator.bodyPosition = newPelvisPosition;


        lastPelvisPositionY = playerAnimator.bodyPosition.y;

    }

    /*** **********************
	 E N D    O F     I N V E R S E    K I N E M A T I C    M E T H O D
	********************** ***/


    /***********************
	 E N D    O F    A P P E N D I X    C
	***********************/
    #endregion

    void Start()
    {
        // Both components are taken from this same GameObject.
        playerAnimator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        DetermineGroundedState();
        JudgeWall();
        InControl.TwoAxisInputControl leftStick = InControl.InputManager.ActiveDevice.LeftStick;
        float h = leftStick.X;
        float v = leftStick.Y;
        // On the same frame, a jump takes priority over Attack(1). Attack(2) is checked on its
        // own, so it can fire alongside either.
        if (InControl.InputManager.ActiveDevice.Action1.WasPressed)
        {
            Jump();
        }
        else if (InControl.InputManager.ActiveDevice.Action2.WasPressed)
        {
            Attack(1);
        }
        if (InControl.InputManager.ActiveDevice.Action3.WasPressed)
        {
            Attack(2);
        }
        JumpSpeed();
        // Turning needs a non-zero stick and is skipped while on a wall. The yaw rate scales with
        // h.
        if(h != 0 || v != 0)
        {
            if (IsOnWall)
            {
                return;
            }
            m_TurnAmount = h;
            ApplyExtraTurnRotation();
        }
    }
    public Vector3 MoveVec;
    private float m_TurnAmount;
    private void Move(float h, float v)
    {
        if (h != 0 || v != 0)
        {
            if (IsOnWall)
            {
                playerAnimator.SetBool("Move", true);
                // Inside the ±0.02 dead zone on v, MoveSpeed takes |h|. Outside it, MoveSpeed
                // takes v, which can be negative when moving backwards.
                if (v >= -0.02f && v <= 0.02f)
                {
                    if(h < 0)
                    {
                        playerAnimator.SetFloat("MoveSpeed", -h);
                    }
                    else
                    {
                        playerAnimator.SetFloat("MoveSpeed", h);
                    }
                }
                else
                {
                    playerAnimator.SetFloat("MoveSpeed", v);
                }
                
                // On a wall, stick X moves along transform.right and stick Y moves straight up or
                // down. velocityCurrent is ignored here.
                MoveVec = transform.right * h * onWallvelocity;
                MoveVec.y = v * onWallvelocity;
                rig.velocity = MoveVec;

            }
            else
            {
                playerAnimator.SetBool("Move", true);
                if (v >= -0.02f && v <= 0.02f)
                {
                    if (h < 0)
                    {
                        playerAnimator.SetFloat("MoveSpeed", -h);
                    }
                    else
                    {
                        playerAnimator.SetFloat("MoveSpeed", h);
                    }
                }
                else
                {
                    playerAnimator.SetFloat("MoveSpeed", v);
                }
                // Horizontal motion is dropped while airborne and touching any collider; vertical
                // speed still applies.
                if (IsJump && IsForwardCollision)
                {
                    MoveVec = Vector3.zero;
                }
                else
                {
                    MoveVec = transform.forward * v * velocity;
                }
                // The whole rigidbody velocity is replaced each physics step. Vertical motion
                // comes only from velocityCurrent, and any velocity gained from gravity or
                // contacts is discarded.
                MoveVec.y = velocityCurrent;
                rig.velocity = MoveVec;

            }

        }
        else
        {
            if (IsOnWall)
            {
                MoveVec.Set(0, 0, 0);
                rig.velocity = MoveVec;
                playerAnimator.SetBool("Move", false);
                playerAnimator.SetFloat("MoveSpeed", 0);

            }
            else
            {
                MoveVec.Set(0, velocityCurrent, 0);
                rig.velocity = MoveVec;
                playerAnimator.SetBool("Move", false);
                playerAnimator.SetFloat("MoveSpeed", 0);
            }
        }
    }



    /// <summary>
    /// Mathf.Lerp clamps t to [0, 1], so turnSpeed is always 100.
    /// </summary>
    void ApplyExtraTurnRotation()
    {
        // help the character turn faster (this is in addition to root rotation in the animation)
        float turnSpeed = Mathf.Lerp(50f, 100f, 5f);
        transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    void JumpSpeed()
    {
        // velocityLimit is chosen again every frame, so any value set on the serialized field is
        // overwritten.
        if (GroundedData.currentlyCollision)
        {
            velocityLimit = velocityLimitMin;
        }
        else
        {
            velocityLimit = velocityLimitMax;
        }
        // While jumping, vertical speed drops at jumpVelocity × jumpDecrease per second until it
        // passes the limit. Example with the defaults: a first jump starts at 5 and falls at 15/s,
        // reaching -8 in about 0.87 s. A double jump starts at 7.5 and falls at 22.5/s. Otherwise
        // the speed eases toward the limit: factor 5 toward -0.5 when grounded, factor 2 toward -8
        // in the air.
        if (velocityCurrent > velocityLimit && IsJump)
        {
            
            velocityCurrent -= Time.deltaTime * jumpVelocity * jumpDecrease;
        }
        else
        {
            
            if (GroundedData.currentlyCollision)
            {
                velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 5);

            }
            else
            {
                velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 2);
            }
        }
    }

    void Jump()
    {
        // The two checks run in sequence in the same call. After the first jump,
        // currentlyCollision is still true, so the second check cannot fire on the same press.
        if (IsJump == false && GroundedData.currentlyCollision && JumpCount == 0) 
        {
            IsJump = true;
            JumpCount = 1;
            velocityCurrent = jumpVelocity;
            jumpDecrease = 3;
            AudioSet.PlayOneShot(JumpClip);
            playerAnimator.SetTrigger("Jump");
            jumpTime = Time.time;
        }
        // JumpCount is reset only on landing. Walking off a ledge leaves IsJump false, so the
        // double jump needs a first jump.
        if(IsJump && !GroundedData.currentlyCollision && JumpCount == 1)
        {
            JumpCount = 2;
            velocityCurrent = jumpVelocity * 1.5f;
            jumpDecrease = 4.5f;
            AudioSet.PlayOneShot(JumpClip);
            playerAnimator.SetTrigger("DoubleJump");
            DustDoubleJump.SetActive(true);
            DustDoubleJump.transform.position = transform.position;
        }
    }

    void Attack(int type)
    {
        AnimatorStateInfo currentBaseState = playerAnimator.GetCurrentAnimatorStateInfo(0);
        
        // Checking the next state as well stops a second trigger during the transition into an
        // attack on layer 0.
        if (currentBaseState.IsTag("Attack") || playerAnimator.GetNextAnimatorStateInfo(0).IsTag("Attack"))
        {
          
            return;
        }
        if (type == 1)
        {
            AudioSet.PlayOneShot(AttackClip);
            playerAnimator.SetTrigger("Attack");
        }
        else
        {
            AudioSet.PlayOneShot(AttackDownClip);
            playerAnimator.SetTrigger("AttackDown");
        }
    }

    public DetermineGround GroundedData;
    public DetermineWall WallData;

    void DetermineGroundedState()
    {
        RaycastHit hitData;
        Vector3 playerPos = transform.position;
        GroundedData.maxGroundedHeight2 = transform.up * GroundedData.maxGroundedHeight;
        // Keeps the outer probes just inside the configured radius, e.g. 0.2 becomes 0.1925.
        GroundedData.maxGroundedRadius2 = GroundedData.maxGroundedRadius - 0.0075f;
        GroundedData.maxGroundedDistanceDown = Vector3.down * GroundedData.maxGroundedDistance;

        // Grounded if any one of 17 vertical probes hits. Each runs from maxGroundedHeight above
        // the pivot to maxGroundedDistance below it. Points sit at the centre; at half and full
        // radius along ±forward and ±right; and on the diagonals at 0.5 and 0.75 radius per axis.
        // The 0.75 diagonals are about 1.06 radius out. With defaults the radius is 0.1925, and
        // each probe spans 0.4 vertically.
        if (Physics.Linecast(playerPos + GroundedData.maxGroundedHeight2, playerPos + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.forward * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos - transform.forward * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.forward * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos + transform.forward * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos - transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos + transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.forward * (GroundedData.maxGroundedRadius2 / 2) - transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos - transform.forward * (GroundedData.maxGroundedRadius2 / 2) - transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.forward * (GroundedData.maxGroundedRadius2 / 2) + transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos + transform.forward * (GroundedData.maxGroundedRadius2 / 2) + transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.forward * (GroundedData.maxGroundedRadius2 / 2) + transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos - transform.forward * (GroundedData.maxGroundedRadius2 / 2) + transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.forward * (GroundedData.maxGroundedRadius2 / 2) - transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedHeight2, playerPos + transform.forward * (GroundedData.maxGroundedRadius2 / 2) - transform.right * (GroundedData.maxGroundedRadius2 / 2) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.forward * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedHeight2, playerPos - transform.forward * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.forward * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedHeight2, playerPos + transform.forward * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.right * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedHeight2, playerPos - transform.right * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.right * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedHeight2, playerPos + transform.right * GroundedData.maxGroundedRadius2 + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) - transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedHeight2, playerPos - transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) - transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) + transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedHeight2, playerPos + transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) + transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos - transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) + transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedHeight2, playerPos - transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) + transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers) ||
            Physics.Linecast(playerPos + transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) - transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedHeight2, playerPos + transform.forward * (GroundedData.maxGroundedRadius2 * 0.75f) - transform.right * (GroundedData.maxGroundedRadius2 * 0.75f) + GroundedData.maxGroundedDistanceDown, out hitData, GroundedData.CollisionLayers))
        {
            // Ground hits are ignored for 0.2 s after a jump starts, because the probes still
            // touch the floor on the take-off frames and would clear IsJump at once. During this
            // window currentlyCollision keeps its last value. After a grounded jump it stays true,
            // so no double jump is possible for up to 0.2 s. JumpSpeed also keeps using the
            // grounded limit during that time.
            if (IsJump == false || (IsJump && Time.time - jumpTime >= 0.2f))
            {
                if (IsJump)
                {
                    // Landing dust appears only when a jump ends, not when stepping back onto
                    // ground.
                    DustJump.SetActive(true);
                    DustJump.transform.position = transform.position;
                }
                IsJump = false;
                JumpCount = 0;
                GroundedData.currentlyCollision = true;
                playerAnimator.SetBool("Grounded", true);
            }
        }
        else
        {
            GroundedData.currentlyCollision = false;
            playerAnimator.SetBool("Grounded", false);
        }
        
    }
    void JudgeWall()
    {
        if (IsJump && !GroundedData.currentlyCollision)
        {
            DetermineWallState();
            if (WallData.currentlyCollision)
            {
                IsOnWall = true;
                IsJump = false;
                // Wall state clears IsJump and turns gravity off. Gravity comes back when the wall
                // is lost or the ground is touched.
                rig.useGravity = false;
            }

        }
        else if (IsOnWall)
        {
            DetermineWallState();
            if (!WallData.currentlyCollision || GroundedData.currentlyCollision)
            {
                IsOnWall = false;
                rig.useGravity = true;
            }
        }
    }

    void DetermineWallState()
    {
        RaycastHit lookAhead;
        Vector3 playerPos = transform.position;
        // A surface counts as a wall only if every probe hits, so it must cover a grid three
        // columns wide (centre, and horizontalDistance to each side) and five rows high (0 to 4 ×
        // verticalDisatnce). With the defaults that is 1 unit wide and 2 units high. Each probe
        // runs from 0.1 to rayDisatnce ahead, which is 0.4 units with the defaults. Only the
        // centre column tests the angle. The && order matters: each angle test reads lookAhead from
        // the linecast just before it. The expression 90 - |90 - angle| folds overhangs back. A
        // vertical face gives 90, a floor or a ceiling gives 0, and a face tilted 120° from up
        // gives 60. With minimumWallAngle 80 the face must be within 10° of vertical.
        if (Physics.Linecast(playerPos + transform.forward * 0.1f, playerPos + transform.forward * WallData.rayDisatnce, out lookAhead, WallData.CollisionLayers) && (90 - Mathf.Abs(90 - Vector3.Angle(Vector3.up, lookAhead.normal))) >= WallData.minimumWallAngle &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + Vector3.up * WallData.verticalDisatnce, playerPos + transform.forward * WallData.rayDisatnce + Vector3.up * WallData.verticalDisatnce, out lookAhead, WallData.CollisionLayers) && (90 - Mathf.Abs(90 - Vector3.Angle(Vector3.up, lookAhead.normal))) >= WallData.minimumWallAngle &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + Vector3.up * WallData.verticalDisatnce * 2, playerPos + transform.forward * WallData.rayDisatnce + Vector3.up * WallData.verticalDisatnce * 2, out lookAhead, WallData.CollisionLayers) && (90 - Mathf.Abs(90 - Vector3.Angle(Vector3.up, lookAhead.normal))) >= WallData.minimumWallAngle &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + Vector3.up * WallData.verticalDisatnce * 2, playerPos + transform.forward * WallData.rayDisatnce + Vector3.up * WallData.verticalDisatnce * 2, out lookAhead, WallData.CollisionLayers) && (90 - Mathf.Abs(90 - Vector3.Angle(Vector3.up, lookAhead.normal))) >= WallData.minimumWallAngle &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + Vector3.up * WallData.verticalDisatnce * 3, playerPos + transform.forward * WallData.rayDisatnce + Vector3.up * WallData.verticalDisatnce * 3, out lookAhead, WallData.CollisionLayers) && (90 - Mathf.Abs(90 - Vector3.Angle(Vector3.up, lookAhead.normal))) >= WallData.minimumWallAngle &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + Vector3.up * WallData.verticalDisatnce * 4, playerPos + transform.forward * WallData.rayDisatnce + Vector3.up * WallData.verticalDisatnce * 4, out lookAhead, WallData.CollisionLayers) && (90 - Mathf.Abs(90 - Vector3.Angle(Vector3.up, lookAhead.normal))) >= WallData.minimumWallAngle &&
            Physics.Linecast(playerPos + transform.forward * 0.1f - transform.right * WallData.horizontalDistance, playerPos + transform.forward * WallData.rayDisatnce - transform.right * WallData.horizontalDistance, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce, playerPos + transform.forward * WallData.rayDisatnce - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 2, playerPos + transform.forward * WallData.rayDisatnce - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 2, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 3, playerPos + transform.forward * WallData.rayDisatnce - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 3, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 4, playerPos + transform.forward * WallData.rayDisatnce - transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 4, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + transform.right * WallData.horizontalDistance, playerPos + transform.forward * WallData.rayDisatnce + transform.right * WallData.horizontalDistance, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce, playerPos + transform.forward * WallData.rayDisatnce + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 2, playerPos + transform.forward * WallData.rayDisatnce + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 2, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 3, playerPos + transform.forward * WallData.rayDisatnce + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 3, out lookAhead, WallData.CollisionLayers) &&
            Physics.Linecast(playerPos + transform.forward * 0.1f + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 4, playerPos + transform.forward * WallData.rayDisatnce + transform.right * WallData.horizontalDistance + Vector3.up * WallData.verticalDisatnce * 4, out lookAhead, WallData.CollisionLayers))
        {
            WallData.currentlyCollision = true;
        }
        else
        {
            WallData.currentlyCollision = false;
        }
    }
    /// <summary>
    /// Set by contact with any collider, not only one in front. Leaving any single collider clears
    /// it, even while others are still touching.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        IsForwardCollision = true;
    }
    private void OnCollisionExit(Collision collision)
    {
        IsForwardCollision = false;
    }
    // 脚步声
    public void OnStepCall(int type)
    {
        if(type == 1)
        {
            AudioSet.PlayOneShot(MoveClip);
        }
        else
        {
            AudioSet.PlayOneShot(MoveClip2);
        }
        
    }
}

/// <summary>
/// Settings and state for the ground probes. The hidden fields are recomputed every Update from the
/// visible ones.
/// </summary>
[System.Serializable]
public class DetermineGround
{
     public LayerMask CollisionLayers = -277;
     public bool currentlyCollision = true;
     public float maxGroundedRadius = 0.2f;
     public float maxGroundedHeight = 0.2f;
     public float maxGroundedDistance = 0.2f;
     [HideInInspector]
     public float maxGroundedRadius2 = 0.2f;
     [HideInInspector]
     public Vector3 maxGroundedHeight2 = new Vector3();
     [HideInInspector]
     public Vector3 maxGroundedDistanceDown = new Vector3();

}

/// <summary>
/// Settings and state for the wall probe grid. minimumWallAngle is in degrees from up.
/// </summary>
[System.Serializable]
public class DetermineWall
{
   public LayerMask CollisionLayers = -277;
   public bool currentlyCollision = true;
   public float rayDisatnce = 0.5f;
   public float verticalDisatnce = 0.5f;
   public float horizontalDistance = 0.5f;
   public float minimumWallAngle = 80;

}
