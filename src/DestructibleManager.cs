using UnityEngine;

/// <summary>
/// Knows the destructibles of the city scene, gathered when the screen starts.
/// </summary>
public static class DestructibleManager
{
    public static Destructible[] Destructibles = new Destructible[0];

    public static void Initialize()
    {
        Destructibles = Object.FindObjectsOfType<Destructible>();
    }
}
