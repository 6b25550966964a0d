/*
 * Shows the arrow row for the current round. There is one ArrowCombination per sequence length,
 * and SetCurrentArrowCombination activates only the one at index arrow count minus one.
 * SetCurrentArrow then marks a matched arrow within that row by its position.
 */
using UnityEngine;
using System.Collections.Generic;

public class DownProgress : MonoBehaviour {
	
	public ArrowCombination[] _arrowcombination;
	public int _current_tag;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void SetCurrentArrow(int tag)
	{
		if(_current_tag < 0)
		{
			return;
		}
		_arrowcombination[_current_tag].SetArrowhideSprite(tag);
	}
	
	public void SetCurrentArrowCombination(List<DanceProgressControl.ArrowOrientation> _listArrow)
	{
		if(_listArrow == null || _listArrow.Count <= 0)
		{
			return;
		}
		
		for(int i = 0;i < _arrowcombination.Length;i++)
		{
			_arrowcombination[i].gameObject.SetActive(false);
		}
		
		// Two arrows use slot 1, so the array needs an entry for every length the sequence can
		// have, up to 7.
		_current_tag = _listArrow.Count - 1;
		if(_current_tag < 0)
		{
			_current_tag = 0;
			return;
		}
		
		_arrowcombination[_current_tag].gameObject.SetActive(true);
		_arrowcombination[_current_tag].SetArrowSprite(_listArrow);
	}
	
	public void SetAllArrowCombinationHide()
	{
		for(int i = 0;i < _arrowcombination.Length;i++)
		{
			_arrowcombination[i].gameObject.SetActive(false);
		}
	}
	
}
