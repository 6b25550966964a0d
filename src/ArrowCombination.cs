/*
 * Forwards directions to a fixed row of Arrow slots and hides one slot by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowCombination : MonoBehaviour
{
    public Arrow[] _arrowcombination;

    // Use this for initialization
    void Start()
    {
    }

    public void SetArrowSprite(List<DanceProgressControl.ArrowOrientation> _listArrow)
    {
		// Driven by the array length, so a shorter list throws.
		for (int i = 0;i<_arrowcombination.Length;i++)
        {
            _arrowcombination[i].SetArrowSprite(_listArrow[i]);
        }
    }

    public void SetArrowhideSprite(int tag)
    {
        _arrowcombination[tag].SetArrowHideSprite();
    }
}
