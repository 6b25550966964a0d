using UnityEngine;

/// <summary>
/// A power-up that the paddle picks up on contact. Subclasses add their effect in OnPickup and call
/// the base, which removes the power-up.
/// </summary>
public class PowerUpBase : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Paddle>() != null)
        {
            OnPickup();
        }
    }

    protected virtual void OnPickup()
    {
        Destroy(gameObject);
    }
}
