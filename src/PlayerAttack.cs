/*
 * Applies the player's melee hits and body contacts to humans, props, vehicles and destructibles.
 * AttackCall casts short lines from the attack points and passes the first hit to GiveDamage.
 * Physics contacts go through GiveCollision. Both build a ProjectileData from the PlayerGrowing
 * singleton's level and damage and hand it to the target's Damage method, so
 * PlayerGrowing.Instance must exist before any attack or collision. Contact damage to vehicles and
 * buildings is gated by level; linecast damage is not.
 */
using DestroySpace;
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    /// <summary>
    /// Origins of the forward attack lines, tested in order 1 to 5.
    /// </summary>
    public Transform Attack_1;
    public Transform Attack_2;
    public Transform Attack_3;
    public Transform Attack_4;
    public Transform Attack_5;
    /// <summary>
    /// Origins of the downward attack lines.
    /// </summary>
    public Transform AttackDown1_1;
    public Transform AttackDown1_2;
    public Transform AttackDown2_1;
    public Transform AttackDown2_2;

    /// <summary>
    /// Layer mask filtering every linecast in AttackCall.
    /// </summary>
    public LayerMask CollisionLayers = -277;

    void OnCollisionEnter(Collision collision)
    {
        // State 1 marks the first contact; only this state spawns ricochet effects in
        // GiveCollision.
        GiveCollision(collision, 1);
    }

    void OnCollisionStay(Collision collision)
    {
        // State 2 marks continued contact and is passed on as the collision type.
        GiveCollision(collision, 2);
    }

    /// <summary>
    /// Type 1 casts forward from the five Attack points; any other value casts straight down from
    /// the four AttackDown points.
    /// </summary>
    public void AttackCall(int Type)
    {
        if(Type == 1)
        {
            // Reach grows by 1.5 per level: level 1 gives 3, level 3 gives 6.
            float AttackDistance = 3 + (1.5f * (PlayerGrowing.Instance.CurrentLevel - 1));
            // The || chain stops at the first line that hits, so earlier attack points win and
            // only one target is damaged per call.
            if (Physics.Linecast(Attack_1.position, Attack_1.position + transform.forward * AttackDistance, out var hit, CollisionLayers) ||
            Physics.Linecast(Attack_2.position, Attack_2.position + transform.forward * AttackDistance, out hit, CollisionLayers) ||
            Physics.Linecast(Attack_3.position, Attack_3.position + transform.forward * AttackDistance, out hit, CollisionLayers) ||
            Physics.Linecast(Attack_4.position, Attack_4.position + transform.forward * AttackDistance, out hit, CollisionLayers) ||
            Physics.Linecast(Attack_5.position, Attack_5.position + transform.forward * AttackDistance, out hit, CollisionLayers))
            {
                GiveDamage(hit, 1);
            }
        }
        else
        {
            // Level 1 gives 0.5, level 4 gives 2.
            float AttackDistance = 0.5f * PlayerGrowing.Instance.CurrentLevel;
            if (Physics.Linecast(AttackDown1_1.position, AttackDown1_1.position + Vector3.down * AttackDistance, out var hit, CollisionLayers) ||
            Physics.Linecast(AttackDown2_1.position, AttackDown2_1.position + Vector3.down * AttackDistance, out hit, CollisionLayers) ||
            Physics.Linecast(AttackDown1_2.position, AttackDown1_2.position + Vector3.down * AttackDistance, out hit, CollisionLayers) ||
            Physics.Linecast(AttackDown2_2.position, AttackDown2_2.position + Vector3.down * AttackDistance, out hit, CollisionLayers))
            {
                GiveDamage(hit, 1);
            }
        }
    }

    /// <summary>
    /// Chooses what to damage by the name of the touched object's layer. Layers not listed here are
    /// ignored.
    /// </summary>
    private void GiveCollision(Collision col, int CollisionState)
    {
        string layerName = LayerMask.LayerToName(col.gameObject.layer);

        switch (layerName)
        {
            case "Props":
                {
                    // Props take a fixed 100 damage and strength 5 at any level, unlike the
                    // level-based damage used elsewhere.
                    Props prop = col.gameObject.GetComponent<Props>();
                    if (prop != null)
                    {
                        ProjectileData msg = new ProjectileData();
                        msg.damage = 100;
                        msg.prefab = "Player";
                        msg.strength = 5f;
                        // Points from the first contact point toward the struck object's position.
                        msg.direction = (col.transform.position - col.contacts[0].point).normalized;
                        msg.CollsionType = CollisionState;
                        // Below level 5 a prop is damaged without force; otherwise AddForce keeps
                        // ProjectileData's own value.
                        if(PlayerGrowing.Instance.CurrentLevel < 5)
                        {
                            msg.AddForce = false;
                        }

                        prop.Damage(msg);
                    }

                    break;
                }
            case "Vehicles":
                {
                    // Vehicles react to contact only from level 5.
                    if (PlayerGrowing.Instance.CurrentLevel >= 5)
                    {
                        // The Vehicle component is read from the object this call returns, not
                        // from the collider that was touched.
                        GameObject go = GameObjectExtensions.FindTopParentInCurrentLayer(col.gameObject, col.gameObject.layer);
                        if (go.GetComponent<Vehicle>() != null)
                        {
                            Vehicle vh = go.GetComponent<Vehicle>();
                            ProjectileData data = new ProjectileData();
                            data.damage = PlayerGrowing.Instance.Damage;
                            data.prefab = "Player";
                            data.CollsionType = CollisionState;
                            // Example: level 6 gives strength 30 and damage DamageValue[5], which
                            // is 60.
                            data.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                            data.level = PlayerGrowing.Instance.CurrentLevel;
                            data.direction = (col.transform.position - col.contacts[0].point).normalized;
                            vh.Damage(data);

                            if (CollisionState == 1)
                            {
                                Loader.LoadEffect("Ricochet", col.contacts[0].point);
                            }
                        }
                    }

                    break;
                }
            case "Buildings":
            case "Destructibles":
                {
                    // Buildings and destructibles react to contact only from level 8.
                    if (PlayerGrowing.Instance.CurrentLevel >= 8)
                    {
                        Destructible destructible = col.gameObject.GetComponent<Destructible>();
                        if (destructible == null)
                        {
                            // Returning here ends the method just as break would, because nothing
                            // follows the switch.
                            return;
                        }

                        ProjectileData data = new ProjectileData();
                        data.damage = PlayerGrowing.Instance.Damage;
                        data.level = PlayerGrowing.Instance.CurrentLevel;
                        data.prefab = "Player";
                        data.CollsionType = CollisionState;
                        destructible.Damage(data);

                        if (CollisionState == 1)
                        {
                            Loader.LoadEffect("Ricochet2", col.contacts[0].point);
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Handles a linecast hit from AttackCall, which always passes state 1. Unlike GiveCollision,
    /// it has no level gates, and props get the level-based damage.
    /// </summary>
    private void GiveDamage(RaycastHit hit, int CollisionState)
    {
        var layerName = LayerMask.LayerToName(hit.collider.gameObject.layer);

        switch (layerName)
        {
            case "Human":
            case "Enemies":
                {
                    // The Human component must be on the collider's own object; a hit on a child
                    // without it does nothing.
                    Human human = hit.collider.gameObject.GetComponent<Human>();
                    if (human != null)
                    {
                        ProjectileData data = new ProjectileData();
                        data.damage = PlayerGrowing.Instance.Damage;
                        data.prefab = "Player";
                        data.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                        data.level = PlayerGrowing.Instance.CurrentLevel;
                        // Knockback points from the player toward the target, not from the hit
                        // point.
                        data.direction = (hit.collider.transform.position - transform.position).normalized;
                        human.Damage(data);
                    }
                    break;
                }

            case "Props":
                {
                    Props prop = hit.collider.gameObject.GetComponent<Props>();
                    if (prop != null)
                    {
                        ProjectileData msg = new ProjectileData();
                        msg.damage = PlayerGrowing.Instance.Damage;
                        msg.prefab = "Player";
                        msg.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                        msg.level = PlayerGrowing.Instance.CurrentLevel;
                        msg.direction = (hit.collider.transform.position - transform.position).normalized;
                        msg.CollsionType = CollisionState;
                        prop.Damage(msg);
                    }

                    break;
                }

            case "Vehicles":
                {
                    GameObject go = GameObjectExtensions.FindTopParentInCurrentLayer(hit.collider.gameObject, hit.collider.gameObject.layer);
                    if (go.GetComponent<Vehicle>() != null)
                    {
                        Vehicle vh = go.GetComponent<Vehicle>();
                        ProjectileData data = new ProjectileData();
                        data.damage = PlayerGrowing.Instance.Damage;
                        data.prefab = "Player";
                        data.CollsionType = CollisionState;
                        data.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                        data.level = PlayerGrowing.Instance.CurrentLevel;
                        // Direction runs from the hit point to the vehicle collider's position.
                        data.direction = (hit.collider.transform.position - hit.point).normalized;
                        vh.Damage(data);

                        // The ricochet plays on every vehicle hit, since linecast hits carry no
                        // enter or stay state.
                        Loader.LoadEffect("Ricochet", hit.point);
                    }
                    break;
                }
            case "Buildings":
            case "Destructibles":
                {
                    Destructible destructible = hit.collider.gameObject.GetComponent<Destructible>();
                    if (destructible == null)
                    {
                        return;
                    }

                    ProjectileData data = new ProjectileData();
                    data.damage = PlayerGrowing.Instance.Damage;
                    data.level = PlayerGrowing.Instance.CurrentLevel;
                    data.prefab = "Player";
                    data.CollsionType = CollisionState;
                    destructible.Damage(data);

                    Loader.LoadEffect("Ricochet2", hit.point);
                    break;
                }
        }
    }
}
