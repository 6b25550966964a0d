/*
 * Levels the player up from XP and applies each level's stats. AddXp adds XP; reaching the
 * threshold raises CurrentLevel, resets XP and sets movement and ground values. Update then eases
 * the scale toward the level number, starts the camera move once growth is done, and animates the
 * XP bar. Instance is set in Awake and read by other scripts for level and damage.
 */
using Cinemachine;
using DestroySpace;
using UnityEngine;

public class PlayerGrowing : MonoBehaviour
{
    /// <summary>
    /// One-based. Every per-level table is read at CurrentLevel - 1, and these tables have ten
    /// entries.
    /// </summary>
    public int CurrentLevel = 1;

    private Vector3 TargetFollowOffset = Vector3.zero;
    private Vector3 TargetTrackedObjectOffset = Vector3.zero;

    /// <summary>
    /// CurrentXp is the real XP within the current level; BeforeXp is the value shown on the bar,
    /// catching up to it over time.
    /// </summary>
    public int CurrentXp;
    public float BeforeXp;

    private int[] DamageValue = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
    private float[] MoveSpeed = { 10, 10, 15, 20, 20, 25, 25, 25, 30, 35 };
    private float[] JumpSpeed = { 10, 15, 20, 25, 30, 35, 40, 40, 40, 50 };
    private float[] FallSpeedMax = { -8f, -10f, -10f, -12f, -12f, -14f, -14f, -16f, -18f, -20f };
    private float[] FallSpeedMin = { -0.5f, -1.5f, -1.5f, -2f, -2.5f, -3f, -3.5f, -4f, -4.5f, -5f };
    /// <summary>
    /// XP needed to leave levels 1 through 9. There is no entry for level 10, so AddXp stops at
    /// that level.
    /// </summary>
    private float[] LevelXP = { 10f, 20f, 40f, 80f, 160f, 320f, 480f, 500f, 800f };

    public static PlayerGrowing Instance;
    private CinemachineVirtualCamera VirtualCamera;
    private PlayerMoveDestroy PlayerSet;
    private UIDestroyScene UISet;
    private CinemachineTransposer transposer;
    private CinemachineComposer composer;
    /// <summary>
    /// Each entry is radius, height, distance, per the GroundData constructor.
    /// </summary>
    private GroundData[] LevelData = { new GroundData(0.3f, 0.2f, 0.03f),
        new GroundData(0.6f, 0.4f, 0.08f),
        new GroundData(1f, 0.4f, 0.15f),
        new GroundData(1.4f, 0.5f, 0.2f),
        new GroundData(1.8f, 0.5f, 0.25f),
        new GroundData(2.3f, 0.5f, 0.3f),
        new GroundData(2.8f, 0.8f, 0.3f),
        new GroundData(3.5f, 1.6f, 0.4f),
        new GroundData(3.5f, 1.6f, 0.4f),
        new GroundData(4f, 1.6f, 0.5f)};
    private Vector3[] CameraHeight = { new Vector3(0f, 2.5f, -8f),
        new Vector3(0f, 5f, -14f),
        new Vector3(0f, 7.5f, -24f),
        new Vector3(0f, 8f, -26f),
        new Vector3(0f, 10f, -30f),
        new Vector3(0f, 12f, -35f),
        new Vector3(0f, 15f, -40f),
        new Vector3(0f, 18f, -45f),
        new Vector3(0f, 20f, -45f),
        new Vector3(0f, 25f, -50f)};
    private Vector3[] CameraAim = { new Vector3(0f, 1.5f, 0f), 
        new Vector3(0f, 3f, 0f),
        new Vector3(0f, 4.5f, 0f),
        new Vector3(0f, 5f, 0f),
        new Vector3(0f, 6f, 0f),
        new Vector3(0f, 7f, 0f),
        new Vector3(0f, 8f, 0f),
        new Vector3(0f, 10f, 0f),
        new Vector3(0f, 12f, 0f),
        new Vector3(0f, 12f, 0f)};

    [SerializeField] private bool IsGrowing;
    [SerializeField] private bool IsMoveCamera;
    public bool IsTest = false;
    public int TestLevel = 1;
    public AudioClip GrowingClip;

    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    private void Start()
    {
        PlayerSet = GetComponent<PlayerMoveDestroy>();
        VirtualCamera = FindObjectOfType<CinemachineVirtualCamera>();
        UISet = FindObjectOfType<UIDestroyScene>();
        // The starting targets copy the camera's current offsets, so no camera move happens until
        // a level-up sets new ones.
        transposer = VirtualCamera.GetCinemachineComponent<CinemachineTransposer>();
        TargetFollowOffset = transposer.m_FollowOffset;
        composer = VirtualCamera.GetCinemachineComponent<CinemachineComposer>();
        TargetTrackedObjectOffset = composer.m_TrackedObjectOffset;
    }

    // Update is called once per frame
    private void Update()
    {
        if(IsGrowing)
        {
            // Lerp by deltaTime slows as it nears the target: level 3 aims at scale (3,3,3).
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * CurrentLevel, Time.deltaTime);
            // The 0.01 margin ends the approach, which would otherwise never reach the target
            // exactly. Only x is checked. The camera move starts only after growth ends.
            if (transform.localScale.x + 0.01f >= (Vector3.one * CurrentLevel).x)
            {
                IsGrowing = false;
                SetCameraData();
            }
        }

        if(IsMoveCamera)
        {
            transposer.m_FollowOffset = Vector3.Lerp(transposer.m_FollowOffset, TargetFollowOffset, Time.deltaTime);
            composer.m_TrackedObjectOffset = Vector3.Lerp(composer.m_TrackedObjectOffset, TargetTrackedObjectOffset, Time.deltaTime);

            // Both offsets must be within 0.1 before the move stops.
            if (Vector3.Distance(transposer.m_FollowOffset, TargetFollowOffset) <= 0.1f && Vector3.Distance(composer.m_TrackedObjectOffset, TargetTrackedObjectOffset) <= 0.1f)
            {
                IsMoveCamera = false;
            }
        }

        if(BeforeXp < CurrentXp)
        {
            // The bar rises by 2 XP per second. Example: at level 2 the threshold is 20, so
            // BeforeXp 10 shows 0.5.
            BeforeXp = Approach(BeforeXp, CurrentXp, Time.deltaTime * 2f);
            UISet.SetExpProgress(BeforeXp / LevelXP[CurrentLevel - 1]);
        }
    }

    public int Damage
    {
        // Example: level 4 reads DamageValue[3], which is 40.
        get {  return DamageValue[CurrentLevel - 1];}
    }

    /// <summary>
    /// 刷新玩家經驗值
    /// </summary>
    public void AddXp(int xp)
    {
        // At level 10, 9 >= 9, so XP is ignored.
        if(CurrentLevel - 1 >= LevelXP.Length)
        {
            return;
        }

        CurrentXp += xp;

        // Only one level per call, and surplus XP is dropped: at level 1 with 8 XP, adding 5 gives
        // 13, which reaches 10, so the level becomes 2 and XP is 0; the extra 3 is lost.
        if (CurrentXp >= LevelXP[CurrentLevel - 1])
        {
            CurrentLevel += 1;
            CurrentXp = 0;
            // 0.01 is not below the new CurrentXp of 0, so Update leaves the bar at the 0 set next
            // until more XP arrives.
            BeforeXp = 0.01f;
            UISet.SetExpProgress(0);
            SetPlayerState();
            UISet.SetLevel(CurrentLevel);
        }
    }

    private void SetPlayerState()
    {
        DestroySpace.AudioManager.Instance.PlaySound(GrowingClip);
        //生物體放大
        IsGrowing = true;
        // Values come from the new level's entry, so level 2 uses MoveSpeed[1], which is 10.
        PlayerSet.velocity = MoveSpeed[CurrentLevel - 1];
        PlayerSet.jumpVelocity = JumpSpeed[CurrentLevel - 1];
        PlayerSet.velocityLimitMin = FallSpeedMin[CurrentLevel - 1];
        PlayerSet.velocityLimitMax = FallSpeedMax[CurrentLevel - 1];
        SetGroundData();
    }

    private void SetGroundData()
    {
        GroundData data = LevelData[CurrentLevel - 1];
        // Copies the level's ground-check sizes into the movement component.
        PlayerSet.GroundedData.maxGroundedDistance = data.maxGroundDistance;
        PlayerSet.GroundedData.maxGroundedHeight = data.maxGroundHeight;
        PlayerSet.GroundedData.maxGroundedRadius = data.maxGroundRadius;
    }

    private void SetCameraData()
    {
        IsMoveCamera = true;
        // Example: level 3 targets follow offset (0, 7.5, -24) and aim offset (0, 4.5, 0).
        TargetFollowOffset = CameraHeight[CurrentLevel - 1];
        TargetTrackedObjectOffset = CameraAim[CurrentLevel - 1];
    }

    /// <summary>
    /// Moves from toward to by amount and clamps so it never overshoots: 4.9 toward 5 by 0.2
    /// returns 5.
    /// </summary>
    private float Approach(float from, float to, float amount)
    {
        if (from < to)
        {
            from += amount;
            if (from > to)
            {
                return to;
            }
        }
        else
        {
            from -= amount;
            if (from < to)
            {
                return to;
            }
        }

        return from;
    }
}

/// <summary>
/// Ground-check sizes for one level; the constructor order is radius, height, distance.
/// </summary>
public class GroundData
{
    public float maxGroundRadius = 0.3f;
    public float maxGroundHeight = 0.2f;
    public float maxGroundDistance = 0.03f;

    public GroundData(float Radius, float Height, float Distance)
    {
        maxGroundRadius = Radius;
        maxGroundHeight = Height;
        maxGroundDistance = Distance;
    }
}
