/*
 * Runs a list of Reaction components as one action. Start initialises each in order, React fires
 * each in order and passes this collection, and DelayedReaction entries are called through that
 * type.
 */
using UnityEngine;

public class ReactionCollection : MonoBehaviour {
    /// <summary>
    /// Empty by default, so React does nothing until entries are assigned.
    /// </summary>
    public Reaction[] reactions = new Reaction[0];

    void Start()
    {
        for (int i = 0; i < reactions.Length; i++)
        {
            DelayedReaction delayedReaction = reactions[i] as DelayedReaction;
            if (delayedReaction) {
                delayedReaction.Init();
            }else {
                 reactions[i].Init();
            }
        }
    }

    public void React()
    {
        for (int i = 0; i < reactions.Length; i++)
        {
            DelayedReaction delayedReaction = reactions[i] as DelayedReaction;
            if(delayedReaction)
            {
                delayedReaction.React(this);
            }else {
            reactions[i].React(this);
            }
        }
    }


}
