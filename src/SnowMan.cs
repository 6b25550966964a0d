/*
 * Plays the particle system while a Player-tagged collider is inside this trigger and stops it
 * when the collider leaves.
 */
using UnityEngine;

public class SnowMan : MonoBehaviour
{

    public ParticleSystem Partic1;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            Partic1.Play();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Partic1.Stop();
        }
    }
}
