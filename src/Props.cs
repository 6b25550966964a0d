/*
 * Destructible props react to projectile damage. Each accepted hit plays a sound, and the first
 * one adds coins by the prop's type and score. A prop flagged to detach breaks into physics pieces
 * thrown outward and removed later, while other props can be shoved by player projectiles.
 * FireHydrant keeps only the sound and coin parts and spawns a water effect once it is displaced.
 */
using UnityEngine;

public class FireHydrant : Props
{
    bool IsSpawn = false;
    Vector3 StartPos;

    // Use this for initialization
    void Start()
    {
        StartPos = transform.position;
    }

    public override void Damage(ProjectileData aProjectileData)
    {
        //避免粒子连续碰触特性(看看IsFirst)
        if (aProjectileData.CollsionType == 2 && Time.time - lastDamageTime < 0.5f)
        {
            return;
        }
        lastDamageTime = Time.time;

        DestroySpace.AudioManager.Instance.PlaySound(CollisionSound, 1f, true);


        if (IsFirstCollision)  //获得金币
        {
            IsFirstCollision = false;
            MissionManager.AddCoin(Type, Score);
        }
    }

    /// <summary>
    /// This timer is separate from the base damageTime, because this override does not call
    /// base.Damage.
    /// </summary>
    float lastDamageTime = 0;

    void OnCollisionEnter(Collision collision)
    {
        SpawnJudge();
    }

    void OnCollisionExit(Collision collision)
    {
        SpawnJudge();
    }

    void SpawnJudge()
    {
        if (IsSpawn)
        {
            return;
        }


        if (Vector3.Distance(transform.position, StartPos) >= 1)
        {
            // The effect spawns at the starting x and z with a fixed height of 0.193, not where
            // the hydrant ended up. IsSpawn keeps it to a single spawn.
            StartPos.y = 0.193f;
            Loader.LoadEffect("Water", StartPos, false);
            IsSpawn = true;
            enabled = false;
        }
    }
}

[ExecuteInEditMode]
public class Props : MonoBehaviour
{
    public AudioClip CollisionSound;

    public bool IsDetachChild = false;
    public bool IsDestroySelf = false;

    public float DefaultStrength = 5f;
    public float DefaultDrag = 0.9f;

    public string Type = "Props";
    public int Score = 5;

    [HideInInspector]
    public bool IsFirstCollision = true;

    float damageTime = 0;

    public virtual void Damage(ProjectileData aProjectileData)
    {

        //避免粒子连续碰触特性(看看IsFirst)
        if (aProjectileData.CollsionType == 2 && Time.time - damageTime < 0.5f)
        {
            return;
        }
        damageTime = Time.time;

        DestroySpace.AudioManager.Instance.PlaySound(CollisionSound, 1f, true);


        if (IsFirstCollision)  //获得金币
        {
            IsFirstCollision = false;
            MissionManager.AddCoin(Type, Score);
        }

        // IsDetachChild is cleared first, so the break-apart runs only on the first accepted hit
        // and later hits fall through to the push branch.
        if (IsDetachChild)
        {
            IsDetachChild = false;
            DetachChild();

            // A prop with a mesh that is not flagged to destroy itself is pushed and left to fly.
            // Otherwise it is frozen without a collider, hidden if IsDestroySelf, and removed
            // after 1 s.
            if (gameObject.GetComponent<MeshRenderer>() && !IsDestroySelf)
            {
                DetachSelf(aProjectileData);
            }
            else
            {
                gameObject.GetComponent<Collider>().enabled = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                if (IsDestroySelf)
                    if (gameObject.GetComponent<MeshRenderer>())
                    {
                        gameObject.GetComponent<MeshRenderer>().enabled = false;
                    }
                Destroy(gameObject, 1f);
            }
        }
        else if (aProjectileData.AddForce && aProjectileData.prefab.CompareTo("Player") == 0)
        {

            var rb = gameObject.GetComponent<Rigidbody>();
            rb.drag = 0.9f;
            rb.angularDrag = 0.6f;
            rb.ImpactForceNormal(aProjectileData.direction, aProjectileData.strength);
        }
    }


    void DetachSelf(ProjectileData aProjectileData)
    {
        var rb = gameObject.GetComponent<Rigidbody>();
        if (rb)
        {
            rb.drag = DefaultDrag;
            rb.angularDrag = 0.6f;
            rb.ImpactForce(aProjectileData.direction, DefaultStrength);
            Destroy(gameObject, 5 + Random.Range(0, 1f));
        }
        else
        {
            Destroy(gameObject, 1f);
        }
    }

    void DetachChild()
    {
        var objectList = gameObject.UnparentChildren(true);

        foreach (var obj in objectList)
        {
            var currentRigidbody = obj.GetComponent<Rigidbody>();
            var currentCollider = obj.GetComponent<Collider>();

            if (currentRigidbody == null)
            {
                currentRigidbody = obj.AddComponent<Rigidbody>();
            }

            if (currentCollider == null)
            {
                // The collider is added before SetDensity, because Unity derives mass from density
                // and collider volume.
                obj.AddComponent<BoxCollider>();
                currentRigidbody.SetDensity(2.75f);
            }

            currentRigidbody.drag = DefaultDrag;
            currentRigidbody.angularDrag = 0.6f;

            // Each piece is pushed along the line from this object's position to its own, so the
            // pieces scatter outward.
            Vector3 heading = (obj.transform.position - gameObject.transform.position).normalized;

            currentRigidbody.ImpactForce(heading, DefaultStrength);


            // Pieces other than this object are destroyed after 5 to 6 seconds. This object's
            // lifetime is set by the Damage branch instead.
            if (obj != gameObject)
            {
                Destroy(obj, 5 + Random.Range(0, 1f));
            }
        }
    }
}
