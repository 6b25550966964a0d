using UnityEngine;

/// <summary>
/// Extension helpers that put a Transform back to a neutral pose.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// reset local position, local rotation, and local scale to identity
    /// </summary>
    public static void Reset(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// reset local position, local rotation, and local scale to identity, parent to be {aParent}
    /// </summary>
    public static void ResetToParent(this Transform t, GameObject aParent)
    {
        // Assigning parent keeps the world pose, so the local values must be reset after it, not
        // before.
        t.parent = aParent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// reset position to zero,  local rotation to identity
    /// </summary>
    public static void ResetExcludeScale(this Transform t)
    {
        // Sets world position, unlike Reset; scale is left as it is.
        t.position = Vector3.zero;
        t.localRotation = Quaternion.identity;
    }

}
