/*
 * Tracks a character's health and removes it once a hit brings health to zero or below. Damage
 * subtracts the projectile's damage and calls Kill only while playerDead is false, so one
 * character dies once. Kill removes this component, and for hard enough hits lets the body tumble
 * under physics before the whole object is destroyed 4.5 seconds later.
 */
using UnityEngine;

public class Human : MonoBehaviour
{
    /// <summary>
    /// Player is dead.
    /// </summary>
    public bool playerDead;
    /// <summary>
    /// HP.
    /// </summary>
    public float health = 100f;
    public string prefab = string.Empty;
    public string weapon = string.Empty;
    public string explosive = string.Empty;
    public string power = string.Empty;

    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public bool Damage(ProjectileData aProjectileData)
    {
        health -= aProjectileData.damage;
        if (health <= 0 && playerDead == false)
        {
            Kill(aProjectileData);
            return true;
        }

        return false;
    }

    public void Kill(ProjectileData aProjectileData)
    {
        playerDead = true;
        Destroy(this);

        // Example: strength 5 and lifePercentage 0.3 give 1.5, so the body is knocked over; 0.1
        // gives 0.5 and it is not.
        float torqueValue = aProjectileData.strength * aProjectileData.lifePercentage;
        if (torqueValue >= 1)
        {
            Destroy(animator);
            var rb = gameObject.GetComponent<Rigidbody>();
            rb.freezeRotation = false;
            rb.drag = 0.9f;
            rb.angularDrag = 0.6f;
            GameObjectExtensions.ImpactForce(rb, aProjectileData.direction, aProjectileData.strength);
        }

        Destroy(gameObject, 4.5f);
    }
}
