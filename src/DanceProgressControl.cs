/*
 * Runs the arrow-input rounds of the dance. After a delay it generates a sequence of arrows, sized
 * by difficulty and by how many rounds have run, and hands it to DownProgress for display.
 * SetCurrentArrow advances through the sequence as matching directions arrive. Beat grades the
 * round from TopProgress's zone once all arrows match and counts a miss otherwise. Each round ends
 * in ResetProgressData, which clears the sequence and schedules the next round only while at least
 * 15 seconds of music remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceProgressControl : MonoBehaviour {

	
	public TopProgress _topprogress;
	public DownProgress _downprogress;
	public DanceControl _dancecontrol;
	public DanceHowToPlay _dancehowtoplay;
	
	private int _current_arrow_tag;
	
	private List<ArrowOrientation> _listarrow = new List<ArrowOrientation>();
	private bool _allArrowMatch,_analyzingmatch;
	
	private bool _arrowIsShow = false;
	/// <summary>
	/// Round counter from 0 to 14 that sets the sequence length; it wraps to 0 after 15 rounds.
	/// </summary>
	private int _current_product_arrow = 0;
		
	public enum ArrowOrientation
    {
        UP,
        Down,
        Left,
        Right
    }
	// Use this for initialization
	void Start () {
	
	}
	
	IEnumerator WaitGameToShowArrow(float time)
	{
		yield return new WaitForSeconds(time);
		ProgressArrowShow();
	}
	
	private void ProgressArrowShow()
	{
		_arrowIsShow = true;
		ProduceArrow();
		//箭头显示
		_downprogress.SetCurrentArrowCombination(_listarrow);
	}
	
	private void ProduceArrow()
	{
		int maxArrow = 0;
		
		DanceControl.DanceDifficulty CurrentDifficulty = _dancecontrol.GetCurrentDifficulty();
		switch(CurrentDifficulty)
		{
			case DanceControl.DanceDifficulty.Easy:
				maxArrow = 5;
				break;
			case DanceControl.DanceDifficulty.Normal:
				maxArrow = 6;
				break;
			case DanceControl.DanceDifficulty.Hard:
				maxArrow = 7;
				break;
		}
		
		// numArr is one less than the arrow count, because the loop runs numArr + 1 times. Round 0
		// gives 1 arrow, rounds 1–2 give 2, rounds 3–4 give 3 and round 5 gives 4. Later rounds
		// use Random.Range, whose int form excludes the upper bound, so Hard gives 4 to 7 arrows
		// and Easy gives 4 to 5.
		int numArr = 0;
		if(_current_product_arrow <= 0)
		{
			numArr = 0;
		}
		else if(_current_product_arrow <= 2)
		{
			numArr = 1;
		}
		else if(_current_product_arrow <= 4)
		{
			numArr = 2;
		}
		else if(_current_product_arrow <= 5)
		{
			numArr = 3;
		}
		else
		{
			numArr = Random.Range(3,maxArrow);
		}
		
		for(int i = 0;i <= numArr;i++)
		{
			// While the how-to-play guide is showing, every arrow is UP; otherwise one of the four
			// directions is picked at random.
			if(_dancehowtoplay.GetIsShowHowToPlay())
			{
				_listarrow.Add(ArrowOrientation.UP);
			}
			else
			{
				_listarrow.Add(getArrowOrientation(Random.Range(0,4)));
			}
		}
		
		// Reports the sequence to DanceControl; the results panel compares the miss total with
		// GetCurrentAllProduct.
		_dancecontrol.SetCurrentAllProduct(1);
		
		_current_product_arrow ++;
		if(_current_product_arrow >= 15)
		{
			_current_product_arrow = 0;
		}
	}
	
	private ArrowOrientation getArrowOrientation(int tag)
	{
		ArrowOrientation arroworientation = ArrowOrientation.UP;
		switch(tag)
		{
			case 0:
			arroworientation = ArrowOrientation.UP;
			break;
			case 1:
			arroworientation = ArrowOrientation.Down;
			break;
			case 2:
			arroworientation = ArrowOrientation.Left;
			break;
			case 3:
			arroworientation = ArrowOrientation.Right;
			break;
		}
		return arroworientation;
	}
	
	/// <summary>
	/// Input must match the arrows in order. A wrong direction is ignored without penalty and the
	/// position does not move, and after the last match all input is ignored until reset.
	/// </summary>
	public void SetCurrentArrow(ArrowOrientation state)
	{
		if(_allArrowMatch)
		{
			return;
		}
		
		if(_current_arrow_tag >= _listarrow.Count)
		{
			return;
		}
		
		if(state == _listarrow[_current_arrow_tag])
		{
			_downprogress.SetCurrentArrow(_current_arrow_tag);
			_current_arrow_tag ++;
			if(_current_arrow_tag >= _listarrow.Count)
			{
				_allArrowMatch = true;
			}
		}
	}
	
	public void Beat()
	{
		if(_listarrow == null || _listarrow.Count <= 0)
		{
			return;
		}
		
		// Clearing the flag stops TopProgress.End from also reporting a timeout for this round.
		_topprogress.SetProgressIsEffective(false);
		Analyzingmatch();
	}
	
	//分析计算
	private void Analyzingmatch()
	{
		
		// A complete match graded in the Normal zone hits no case, so it also counts as a miss.
		if(!_allArrowMatch)
		{
			_analyzingmatch = false;
		}
		else
		{
			switch(_topprogress.GetCurrentProgressState())
			{
				case TopProgress.TopProgressState.Good:
					_dancecontrol.SetGood();
					_analyzingmatch = true;
					break;
				case TopProgress.TopProgressState.Great:
					_dancecontrol.SetGreat();
					_analyzingmatch = true;
					break;
				case TopProgress.TopProgressState.Perfect:
					_dancecontrol.SetPerfect();
					_analyzingmatch = true;
					break;
			}
		}
		
		// A hit schedules the next round with no delay, a failed beat after 1 second, and a
		// timeout from ProgressTimeFlies after 2 seconds.
		if(_analyzingmatch)
		{
			AnalyzingGood(0);	
		}
		else
		{
			AnalyzingError(1);
		}
	}
	
	public void ProgressTimeFlies()
	{
		AnalyzingError(2);
	}
	
	private void AnalyzingError(float time)
	{
		_dancecontrol.SetMiss();
		_dancecontrol.SetCurrentAllMiss(1);
		ResetProgressData(time);
	}
	
	private void AnalyzingGood(float time)
	{
		
		ResetProgressData(time);
	}
	
	private void ResetProgressData(float time)
	{
		_arrowIsShow = false;
		_allArrowMatch = false;
	    _analyzingmatch = false;
		_current_arrow_tag = 0;
		_listarrow.Clear();
		_downprogress.SetAllArrowCombinationHide();
		
		if(_dancecontrol.GetMusicLength() - _dancecontrol.GetCurrentMusicTime() >= 15)
		{
			StartCoroutine(WaitGameToShowArrow(time));
		}
	}
	
	/// <summary>
	/// Unlike ResetProgressData, this also resets the round counter and schedules nothing.
	/// </summary>
	public void ClearAllData()
	{
		_arrowIsShow = false;
		_allArrowMatch = false;
	    _analyzingmatch = false;
		_current_arrow_tag = 0;
		_current_product_arrow = 0;
		_listarrow.Clear();
		_downprogress.SetAllArrowCombinationHide();
	}
	
	
	//跳舞开始
	public void BeginToDance()
	{
		StartCoroutine(WaitGameToShowArrow(2));
	}
	public bool GetArrowIsShow()
	{
		return _arrowIsShow;
	}
	
	public void SetDanceCamera(bool var)
	{
		_dancecontrol.SetCameraDanceState(var);
	}
}
