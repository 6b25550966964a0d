using UnityEngine;

/// <summary>
/// The breakout ball. Launch sends it off at LaunchVelocity; a ball that leaves the field is gone,
/// and GameBreakManager counts the round lost when none is left.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Ball : MonoBehaviour
{
    public Vector3 LaunchVelocity = new Vector3(10f, 0f, 15f);

    private bool launched = false;

    public void Launch()
    {
        if (launched)
        {
            return;
        }
        launched = true;
        GetComponent<Rigidbody>().velocity = LaunchVelocity;
    }

    /// <summary>
    /// Off screen means out of the field.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
