/*
 * Lets the player grab a ragdoll puppet by a hand or foot and drag it through a joint. When not
 * holding anything, Update waits for a press that has been held past MaxTouchTime and moved beyond
 * a threshold scaled to screen width. It then raycasts the Puppet layer. A hit on one of four
 * named limb bones unpins the puppet and connects MoveTarget's ConfigurableJoint to that limb.
 * While the button stays down, the cursor drives MoveTarget within the GetLimitPos bounds. On
 * release the joint is cleared and GetUp runs a second later to hand the puppet back to animation.
 * The PandaControl found in Awake gates all of this.
 */
using UnityEngine;
using RootMotion.Dynamics;

public class DragPlayer : MonoBehaviour {
    /// <summary>
    /// Seconds a press must be held before a grab is tried.
    /// </summary>
    public float MaxTouchTime = 0.05f;
    public PandaControl guideControl;
    public PlayerAniController PlayerAni;

	/// <summary>
	/// True from a successful grab until the first frame the button is seen up; it selects which
	/// half of Update runs.
	/// </summary>
	private bool grabbed= false ;
	private Collider c;
    private float TouchTime;
    private Vector3 TouchBegin;
    private GameObject RayObj;
		
	public Transform MoveTarget;

	private ConfigurableJoint joint;

    /// <summary>
    /// Screen position of MoveTarget at grab time; only its z (depth) is reused, so the cursor is
    /// projected at the limb's original distance from the camera.
    /// </summary>
    private Vector3 screenSpace;
    /// <summary>
    /// World-space gap between the limb and the cursor's projection at grab time, added back each
    /// frame so the limb does not jump onto the cursor.
    /// </summary>
    private Vector3 offset;
    
    private JointBreakBroadcaster MJoin;
    private BehaviourPuppet otherPuppet;

    /// <summary>
    /// Anchors for the depth mapping above 2.5 units; 0 means not yet captured, and each new grab
    /// resets both to 0.
    /// </summary>
    private float startZ = 0;
    private float startY = 0;
    private float addY =0;
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;
    public float MinZ;
    public float MaxZ;

    public Vector3 SetParticlePos;

    void Awake()
    {
        // Update reads this every frame, so the scene must contain a PandaControl.
        guideControl = FindObjectOfType<PandaControl>();
    }
	void Start () {
        joint = MoveTarget.GetComponent<ConfigurableJoint>();
	}
	
	// Update is called once per frame
	void Update () {
        // While the guide moves the character to stand, all drag input is ignored, including the
        // release of a held limb.
        if (guideControl.MoveToStand)
        {
            return;
        }
        if (grabbed)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
                Vector3 playerTargetPos = Camera.main.ScreenToWorldPoint(mousePosition) + offset;
                // Above 2.5 units the height stays fixed and vertical cursor motion is turned into
                // depth.
                if (MoveTarget.position.y > 2.5f)
                {
                    // A stored value of exactly 0 cannot be told apart from not captured, so it is
                    // re-read.
                    if (startZ == 0)
                    {
                        startZ = MoveTarget.position.z;
                    }
                    if (startY == 0)
                    {
                        startY = MoveTarget.position.y;
                    }
                    addY = playerTargetPos.y - startY;
                    playerTargetPos.y = MoveTarget.position.y;

                    // Each unit the cursor rises pushes the target four units in z. For example,
                    // with startZ 1, startY 3 and cursor y 3.5, z is 1 + 0.5 * 4 = 3 before
                    // clamping.
                    playerTargetPos.z = startZ + addY * 4;
                    playerTargetPos = GetLimitPos(playerTargetPos);
                    // Lerp by deltaTime closes only part of the gap per frame (about 1/60 at 60
                    // fps), so the limb trails the cursor; the lower branch uses twice that rate.
                    MoveTarget.position = Vector3.Lerp(MoveTarget.position, playerTargetPos, Time.deltaTime * 1f);
                }
                else
                {
                    // Near the floor a downward drag is refused: below 0.8 the frame ends without
                    // following, and below 0.5 the target is eased back up toward 0.5.
                    if (MoveTarget.position.y < 0.8f)
                    {
                        if (playerTargetPos.y < MoveTarget.position.y)
                        {
                            if (MoveTarget.position.y < 0.5f)
                            {
                                playerTargetPos = MoveTarget.position;                             
                                playerTargetPos.y = 0.5f;
                                playerTargetPos = GetLimitPos(playerTargetPos);
                                MoveTarget.position = Vector3.Lerp(MoveTarget.position, playerTargetPos, Time.deltaTime * 2f);
                            }
                            return;
                        }
                    }
                    // Below 2.5 the target follows cursor x and y but keeps its current depth.
                    playerTargetPos.z = MoveTarget.position.z;
                    playerTargetPos = GetLimitPos(playerTargetPos);
                    MoveTarget.position = Vector3.Lerp(MoveTarget.position, playerTargetPos, Time.deltaTime * 2f);
                }
            }
            else
            {
                // Release lowers the solver iterations raised during the grab, detaches the joint
                // and lets the puppet get up again.
                MJoin.puppetMaster.solverIterationCount = 2;
                
                joint.connectedBody = null;
                otherPuppet.canGetUp = true;
                grabbed = false;
                Invoke("GetUp", 1f);
            }
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            TouchBegin = Input.mousePosition;
            TouchTime = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            grabbed = false;
        }
        if (Input.GetMouseButton(0))
        {
            TouchTime += Time.deltaTime;
            if (TouchTime < MaxTouchTime)
            {
                return;
            }
            float distance = Vector2.Distance(Input.mousePosition, TouchBegin);
            // The threshold is 20 px at 1920 wide and scales with width; at 1080 wide it is 20 /
            // 1920 * 1080 = 11.25 px.
            float thresholdDistance = 20f / 1920f * Screen.width;
            if (distance > thresholdDistance)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();

                if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Puppet")))
                {
                    RayObj = hit.collider.gameObject;
                    // Step numbers the grabbable limbs 0 to 3 so they can be matched against
                    // GuideStep; any other bone is ignored.
                    int Step = -1;
                    if (RayObj.name == "Bip001 L Hand")
                    {
                        Step = 0;
                    }
                    else if(RayObj.name == "Bip001 R Hand")
                    {
                       Step = 1;
                    }
                    else if (RayObj.name == "Bip001 L Foot")
                    {
                        Step = 2;
                    }
                    else if (RayObj.name == "Bip001 R Foot")
                    {
                        Step = 3;
                    }

                    if (Step == -1)
                    {
                        return;
                    }
                    // During the guide, only the limb the guide currently asks for can be grabbed,
                    // and grabbing it calls StartDrag.
                    if (guideControl.IsGuide)
                    {
                        if (Step == guideControl.GuideStep)
                        {
                            guideControl.StartDrag();
                        }
                        else
                        {
                            return;
                        }
                    }
                    // MoveTarget is snapped onto the limb before connecting, so the joint starts
                    // without pulling.
                    MoveTarget.position = RayObj.transform.position;
                    // The hit bone must carry both MuscleCollisionBroadcaster and
                    // JointBreakBroadcaster, since both are used without checks.
                    MuscleCollisionBroadcaster MuscleC = RayObj.gameObject.GetComponent<MuscleCollisionBroadcaster>();
                    
                    // otherPuppet ends as the last BehaviourPuppet found, and that is the one
                    // re-enabled on release.
                    foreach (BehaviourBase behaviour in MuscleC.puppetMaster.behaviours)
                    {
                        if (behaviour is BehaviourPuppet)
                        {
                            otherPuppet = behaviour as BehaviourPuppet;
                            otherPuppet.SetState(BehaviourPuppet.State.Unpinned);
                            otherPuppet.canGetUp = false;
                        }
                    }
                    joint.connectedBody = hit.rigidbody;
                    joint.anchor = Vector3.zero;
                    MJoin = RayObj.gameObject.GetComponent<JointBreakBroadcaster>();
                    // While held, mapping weight is full and solver iterations are 20; release
                    // drops iterations to 2, and GetUp sets the weight to 0.
                    MJoin.puppetMaster.mappingWeight = 1f;
                    MJoin.puppetMaster.solverIterationCount = 20;
                    // A GetUp still pending from the last release would end this new hold.
                    CancelInvoke("GetUp");
                    grabbed = true;

                    screenSpace = Camera.main.WorldToScreenPoint(MoveTarget.position);
                    offset = MoveTarget.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
                    startZ = 0;
                    startY = 0;
                    PlayerAni.StartDrag();
                }
            }
        }
	}

    /// <summary>
    /// Runs the same raycast and limb-name test as Update but grabs nothing; it returns true only
    /// for the four named hand and foot bones.
    /// </summary>
    private bool BeginDrag()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Puppet")))
        {
            RayObj = hit.collider.gameObject;
            int Step = -1;
            if (RayObj.name == "Bip001 L Hand")
            {
                Step = 0;
            }
            else if (RayObj.name == "Bip001 R Hand")
            {
                Step = 1;
            }
            else if (RayObj.name == "Bip001 L Foot")
            {
                Step = 2;
            }
            else if (RayObj.name == "Bip001 R Foot")
            {
                Step = 3;
            }
            if (Step == -1)
            {
                return false;
            }
            return true;
        }
        return false;
        
    }
    /// <summary>
    /// Uses MJoin from the most recent grab and notifies the guide or the player animator, matching
    /// who receives StartDrag.
    /// </summary>
    void GetUp()
    {
        MJoin.puppetMaster.mappingWeight = 0f;
        if (guideControl.IsGuide)
        {
            guideControl.EndDrag();
        }
        else
        {
            PlayerAni.EndDrag();
        }
    }

    /// <summary>
    /// Clamps only x and z; for example, (5, 3, -2) with MaxX 4 and MinZ 0 becomes (4, 3, 0), and y
    /// is untouched.
    /// </summary>
    Vector3 GetLimitPos(Vector3 pos)
    {
        pos.z = pos.z < MinZ ? MinZ : pos.z;
        pos.z = pos.z > MaxZ ? MaxZ : pos.z;
        pos.x = pos.x < MinX ? MinX : pos.x;
        pos.x = pos.x > MaxX ? MaxX : pos.x;
        return pos;
    }
}
