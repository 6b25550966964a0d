using UnityEngine;

/// <summary>
/// Knows what an area of damage can reach in the city scene: every prop, gathered when the screen
/// starts.
/// </summary>
public static class AreaDamageManager
{
    public static Props[] Targets = new Props[0];

    public static void Initialize()
    {
        Targets = Object.FindObjectsOfType<Props>();
    }
}
