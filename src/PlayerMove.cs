/*
 * Drives a Rigidbody character from InControl input: left stick Y moves it along its forward axis,
 * stick X turns it, and Action1 jumps or double jumps. Update runs ground detection, handles the
 * jump button and integrates velocityCurrent, the vertical speed; FixedUpdate writes that speed
 * into rig.velocity with the horizontal motion and feeds the Animator's Move and MoveSpeed
 * parameters. Show and Hide toggle renderers, touch controls and this component.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using SmoothCameraShaker;
using InControl;
#pragma warning disable CS0618

public class PlayerMove : MonoBehaviour {

	Animator playerAnimator;
	Rigidbody rig;

	#region 移動

	/// <summary>玩家蛇加速</summary>
	public float velocity = 10f;  

	/// <summary>
	/// Vertical speed copied into rig.velocity.y every physics step; Jump raises it and Update
	/// pulls it toward velocityLimit.
	/// </summary>
	public float velocityCurrent; // 下墜速度

	#region 跳躍
	public float jumpVelocity = 5f;
	[HideInInspector]
	public float jumpTime;
	public bool IsJump = false;
	public int JumpCount = 0;
	[SerializeField]
	float velocityLimit = -8f;
	/// <summary>
	/// Scales how fast velocityCurrent falls during a jump; Jump sets 3 for the first jump and 4.5
	/// for the second.
	/// </summary>
	[HideInInspector]
	public float jumpDecrease = 2.0f;

	/// <summary>
	/// Ground linecasts skip layers 2, 4 and 8 and hit every other layer.
	/// </summary>
	LayerMask noWaterCollisionLayers = ~((1 << 2) | 1 << 4 | 1 << 8);
	public bool currentlyGrounded = true; //是否在地面上
	public bool IsForwardCollision = false;
	public float maxGroundedRadius = 0.2f;
	public float maxGroundedHeight = 0.2f;
	public float maxGroundedDistance = 0.2f;
	float maxGroundedRadius2 = 0.2f;
    Vector3 maxGroundedHeight2;
	Vector3 maxGroundedDistanceDown;

	public GameObject DustJump;
	public GameObject DustDoubleJump;

	#endregion

	public AudioSource AudioSet;
	public AudioClip MoveClip;
	public AudioClip JumpClip;

	// 前行
	private float m_TurnAmount;
    #endregion

    public MeshRenderer[] MeshRenders;
	public SkinnedMeshRenderer[] SkinRenders;

	public Vector3 MoveVec;

	void Start () {

		playerAnimator = this.GetComponent<Animator>();

        rig = this.GetComponent<Rigidbody>();
	}

	void FixedUpdate()
    {
		var leftStick = InputManager.ActiveDevice.LeftStick;

		float x = leftStick.X;
		float z = leftStick.Y;

		if (x != 0f || z != 0f)
		{
			playerAnimator.SetBool("Move", true);

			// When the stick is nearly sideways (Y within ±0.02) the animation speed comes from
			// the size of X, so turning in place still animates; for example X = -0.6, Y = 0.01
			// gives MoveSpeed 0.6. Otherwise Y is used, negative when pulling back.
			if (z <= 0.02f && z >= -0.02f)
			{
				if (x < 0)
					playerAnimator.SetFloat("MoveSpeed", -x);
				else
					playerAnimator.SetFloat("MoveSpeed", x);
			}
			else
			{
				playerAnimator.SetFloat("MoveSpeed", z);
			}

            // IsForwardCollision is set by contact with any collider from any direction, so while
            // jumping and touching anything all horizontal motion is dropped.
            if (IsJump && IsForwardCollision)
            {
                MoveVec = Vector3.zero;
            }
            else
            {
				MoveVec = transform.forward * z * velocity;
            }

			// rig.velocity is overwritten each step, so its vertical part is whatever Update left
			// in velocityCurrent.
			MoveVec.y = velocityCurrent;
			rig.velocity = MoveVec;
		}
		else
		{
            MoveVec.Set(0,velocityCurrent,0);
            rig.velocity = MoveVec;
			playerAnimator.SetBool("Move", false);
			playerAnimator.SetFloat("MoveSpeed", 0);
        }
    }

    void Update()
    {
		DetermineGroundedState(); //判斷是否在地面上

		var leftStick = InputManager.ActiveDevice.LeftStick;
        float x = leftStick.X;
        float z = leftStick.Y;

		if (InputManager.ActiveDevice.Action1.WasPressed)
		{
			Jump();
		}

		if (currentlyGrounded)
		{
			velocityLimit = -0.5f;
		}
		else
        {
            velocityLimit = -8.0f;
        }

		// 下墜值
		if (velocityCurrent > velocityLimit && IsJump)
		{
			velocityCurrent -= Time.deltaTime * jumpVelocity * jumpDecrease;

		}
		else if (currentlyGrounded)
		{
			velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 5);
		}
		else
		{
			velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 2);
		}

		if (x != 0f || z != 0f)
		{
            m_TurnAmount = x;
			ApplyExtraTurnRotation();
        }
    }

	/// <summary>
	/// Mathf.Lerp clamps its t to 1, so turnSpeed is always 100 degrees per second at full
	/// deflection; X = 0.5 turns 50 degrees per second, about 0.83 degrees per frame at 60 frames
	/// per second.
	/// </summary>
	void ApplyExtraTurnRotation()
    {
        // help the character turn faster (this is in addition to root rotation in the animation)
		float turnSpeed = Mathf.Lerp(50, 100, 5);
		// Called from Update, so it is scaled by the frame's deltaTime.
		transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

	#region 移動

	/// <summary>
	/// The first branch needs the player grounded and the second airborne, and neither changes the
	/// grounded state, so one press never triggers both. The double jump starts at 1.5 times
	/// jumpVelocity with a steeper decrease, and jumpTime keeps the first jump's time.
	/// </summary>
	void Jump()
	{
		if (!IsJump && currentlyGrounded && JumpCount == 0)
		{
			IsJump = true;
			JumpCount = 1;
			velocityCurrent = jumpVelocity;
			jumpDecrease = 3.0f;
			AudioSet.PlayOneShot(JumpClip);
			playerAnimator.SetTrigger("Jump");
			jumpTime = Time.time;
		}

		if (IsJump && !currentlyGrounded && JumpCount == 1)
		{
			JumpCount = 2;
			velocityCurrent = jumpVelocity * 1.5f;
			jumpDecrease = 4.5f;
			AudioSet.PlayOneShot(JumpClip);
			playerAnimator.SetTrigger("DoubleJump");
			DustDoubleJump.SetActive(true);
			DustDoubleJump.transform.position = this.transform.position;
		}
	}

	/// <summary>
	/// Casts 17 short lines, each from maxGroundedHeight above a sample point along the player's up
	/// axis to maxGroundedDistance below it in world down. The points use a radius of
	/// maxGroundedRadius minus 0.0075: the centre, four points at half that radius along ±forward
	/// and ±right, four half-radius diagonals, four at the full radius, and four diagonals at 0.75
	/// of it. Any single hit counts as ground.
	/// </summary>
	private void DetermineGroundedState()
	{
		RaycastHit hit;
		Vector3 basePosition = this.transform.position;
		maxGroundedHeight2 = this.transform.up * maxGroundedHeight;
		maxGroundedRadius2 = maxGroundedRadius - 0.0075f;
		maxGroundedDistanceDown = Vector3.down * maxGroundedDistance;

		if (
			(Physics.Linecast(basePosition + maxGroundedHeight2, basePosition + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition - transform.forward * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition - transform.forward * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.forward * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition + transform.forward * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition - transform.right * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition - transform.right * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.right * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition + transform.right * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||

		   	(Physics.Linecast(basePosition - transform.forward * (maxGroundedRadius2 / 2) - transform.right * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition - transform.forward * (maxGroundedRadius2 / 2) - transform.right * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.forward * (maxGroundedRadius2 / 2) + transform.right * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition + transform.forward * (maxGroundedRadius2 / 2) + transform.right * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition - transform.forward * (maxGroundedRadius2 / 2) + transform.right * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition - transform.forward * (maxGroundedRadius2 / 2) + transform.right * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.forward * (maxGroundedRadius2 / 2) - transform.right * (maxGroundedRadius2 / 2) + maxGroundedHeight2, basePosition + transform.forward * (maxGroundedRadius2 / 2) - transform.right * (maxGroundedRadius2 / 2) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||

		   	(Physics.Linecast(basePosition - transform.forward * maxGroundedRadius2 + maxGroundedHeight2, basePosition - transform.forward * maxGroundedRadius2 + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.forward * maxGroundedRadius2 + maxGroundedHeight2, basePosition + transform.forward * maxGroundedRadius2 + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition - transform.right * maxGroundedRadius2 + maxGroundedHeight2, basePosition - transform.right * maxGroundedRadius2 + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.right * maxGroundedRadius2 + maxGroundedHeight2, basePosition + transform.right * maxGroundedRadius2 + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition - transform.forward * (maxGroundedRadius2 * 0.75f) - transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedHeight2, basePosition - transform.forward * (maxGroundedRadius2 * 0.75f) - transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.forward * (maxGroundedRadius2 * 0.75f) + transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedHeight2, basePosition + transform.forward * (maxGroundedRadius2 * 0.75f) + transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition - transform.forward * (maxGroundedRadius2 * 0.75f) + transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedHeight2, basePosition - transform.forward * (maxGroundedRadius2 * 0.75f) + transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers)) ||
		   	(Physics.Linecast(basePosition + transform.forward * (maxGroundedRadius2 * 0.75f) - transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedHeight2, basePosition + transform.forward * (maxGroundedRadius2 * 0.75f) - transform.right * (maxGroundedRadius2 * 0.75f) + maxGroundedDistanceDown, out hit, noWaterCollisionLayers))
		)
		{
			// && binds tighter than ||, so this reads !IsJump || (IsJump && elapsed >= 0.2). For
			// 0.2 s after a first jump a hit changes nothing, leaving the grounded state as it was
			// at takeoff, so rays still touching the floor right after leaving it cannot end the
			// jump.
			if (!IsJump || IsJump && Time.time - jumpTime >= 0.2f)
			{
				if (IsJump)
				{
					DustJump.SetActive(true);
					DustJump.transform.position = this.transform.position;
				}
				// Clearing IsJump and JumpCount here is what lets Jump start a new first jump.
				IsJump = false;
				JumpCount = 0;
				currentlyGrounded = true;
				playerAnimator.SetBool("Grounded", true);
			}
		}
		else
		{
			currentlyGrounded = false;
			playerAnimator.SetBool("Grounded", false);
		}
	}
	#endregion

	void OnCollisionEnter(Collision collision)
    {
	}

	void OnCollisionStay(Collision collision)
	{
        IsForwardCollision = true;
	}

	void OnCollisionExit(Collision collision)
	{
        IsForwardCollision = false;
	}

    public void OnStepCall()
	{
		AudioSet.PlayOneShot(MoveClip);
	}

    /// <summary>
    /// Renderer arrays left empty in the Inspector are filled once from this object and its
    /// children; Show then enables them all, turns touch controls on and re-enables this component
    /// so Update and FixedUpdate run again.
    /// </summary>
    public void Show()
	{
		if (MeshRenders.Length == 0)
		{
			MeshRenders = this.GetComponentsInChildren<MeshRenderer>();
		}
		if (SkinRenders.Length == 0)
		{
			SkinRenders = this.GetComponentsInChildren<SkinnedMeshRenderer>();
		}

		for (int i = 0; i < MeshRenders.Length; i++)
		{
			MeshRenders[i].enabled = true;
		}

        for (int i = 0; i < SkinRenders.Length; i++)
		{
			SkinRenders[i].enabled = true;
		}

		if (!TouchManager.Instance.controlsEnabled)
			TouchManager.Instance.controlsEnabled = true;

		this.enabled = true;
	}

	/// <summary>
	/// Mirrors Show, but touch controls are switched off only when IsHideControl is true. Before
	/// disabling this component it zeroes horizontal velocity, keeping velocityCurrent as the
	/// vertical speed, and resets the Move animator parameters, since FixedUpdate will no longer do
	/// so.
	/// </summary>
	public void Hide(bool IsHideControl = true)
	{
		if (MeshRenders.Length == 0)
		{
			MeshRenders = this.GetComponentsInChildren<MeshRenderer>();
		}
		if (SkinRenders.Length == 0)
		{
			SkinRenders = this.GetComponentsInChildren<SkinnedMeshRenderer>();
		}

		for (int i = 0; i < MeshRenders.Length; i++)
		{
			MeshRenders[i].enabled = false;
		}

		for (int i = 0; i < SkinRenders.Length; i++)
		{
			SkinRenders[i].enabled = false;
		}

		if (IsHideControl)
			TouchManager.Instance.controlsEnabled = false;

        MoveVec.Set(0, velocityCurrent, 0);
        rig.velocity = MoveVec;
        playerAnimator.SetBool("Move", false);
        playerAnimator.SetFloat("MoveSpeed", 0);

		this.enabled = false;
	}

}
