using UnityEngine;

/// <summary>
/// The dancer of the dance-moves scene. The names of DanceType are the guide hand's animator
/// triggers, one per move.
/// </summary>
public class DanceAction : MonoBehaviour
{
    public enum DanceType
    {
        Dance1,
        Dance2,
        Dance3,
        Dance4,
        Dance5,
        Dance6
    }

    /// <summary>
    /// Plays the dancer's end on its animator.
    /// </summary>
    public void PlayEndDance()
    {
        GetComponent<Animator>().SetTrigger("DanceEnd");
    }
}
