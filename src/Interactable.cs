/*
 * Marks an interaction point and forwards Interact to its ReactionCollection.
 */
using UnityEngine;

public class Interactable : MonoBehaviour {
    public Transform interactionLocation;
    public ReactionCollection defaultReactionCollection;

    public void Interact()
    {
        defaultReactionCollection.React();
    }
}
