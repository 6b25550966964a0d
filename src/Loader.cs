using UnityEngine;

/// <summary>
/// Places effect and UI prefabs loaded by name from Resources.
/// </summary>
public static class Loader
{
    /// <summary>
    /// How long an effect stays when it removes itself.
    /// </summary>
    private const float EffectLifeTime = 2f;

    public static GameObject LoadEffect(string name, Vector3 position, bool autoDestroy = true)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab == null)
        {
            return null;
        }
        GameObject effect = Object.Instantiate(prefab, position, Quaternion.identity);
        if (autoDestroy)
        {
            Object.Destroy(effect, EffectLifeTime);
        }
        return effect;
    }

    public static GameObject LoadUI(string name)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab == null)
        {
            return null;
        }
        return Object.Instantiate(prefab);
    }
}
