/// <summary>
/// What an attack hands to what it hits.
/// </summary>
public class ProjectileData
{
    public float damage;
    /// <summary>
    /// Who dealt the hit; "Player" for the monster.
    /// </summary>
    public string prefab = string.Empty;
    public float strength;
    public UnityEngine.Vector3 direction;
    /// <summary>
    /// 1 for a first contact, 2 for a contact that goes on.
    /// </summary>
    public int CollsionType;
    public int level;
    /// <summary>
    /// Whether the hit may push a prop; an attack clears it for a weak hit.
    /// </summary>
    public bool AddForce = true;
    /// <summary>
    /// The share of the hit's strength that pushes a killed person; full by default.
    /// </summary>
    public float lifePercentage = 1f;
}
