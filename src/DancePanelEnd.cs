/*
 * Results panel shown after a dance. Show activates it and fills its labels from DanceControl's
 * counters, then derives a letter grade from the ratio of missed to produced arrow sequences and
 * credits a coin reward chosen by difficulty and grade through PlayerPrefsKey. PanelBack hands
 * control back to DanceControl by requesting the DanceBegin state.
 */
using UnityEngine;

public class DancePanelEnd : MonoBehaviour {
	public DanceControl _dancecontrol;
	public UILabel _perfect,_good,_great,_miss,_combo,_coin;
	public UISprite _reting;
	public UILabel _fraction,_musicname,_user_name;
	// Use this for initialization
	void Start () {
	
	}
	
	public void PanelBack()
	{
		_dancecontrol.SetCurrentState(DanceControl.DanceState.DanceBegin);
	}
	
	public void Show()
	{
		// The panel is activated before its labels are written. Every call runs ChangeEndValue,
		// which also adds the coin reward to the stored total.
		gameObject.SetActive(true);
		ChangeEndValue();
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	private void ChangeEndValue()
	{
		_perfect.text = _dancecontrol.GetMaxPerfect().ToString();
		_good.text = _dancecontrol.GetMaxGood().ToString();
		_great.text = _dancecontrol.GetMaxGreat().ToString();
		_miss.text = _dancecontrol.GetMaxMiss().ToString();
		_combo.text = _dancecontrol.GetMaxCombo().ToString();
		_fraction.text = _dancecontrol.GetCurrentFraction().ToString();
		
		int rt = 1;
		// The cast to float comes first, so this is float division. For example, 3 misses out of
		// 10 sequences gives 0.3, which is grade B. With zero sequences produced the result is NaN
		// or infinity, which fails both tests and falls through to C.
		float referValue = (float)_dancecontrol.GetCurrentAllMiss() / _dancecontrol.GetCurrentAllProduct();
		if(referValue <= 0.2f) rt =	1;
		else if(referValue <= 0.4f) rt = 2;
		else rt = 3;
		
		if(rt == 1)
		{
			_reting.spriteName = "A";
		}
		else if(rt == 2)
		{
			_reting.spriteName = "B";
		}
		else if(rt == 3)
		{
			_reting.spriteName = "C";
		}
		
		// Coin reward depends on difficulty and grade, and is credited once per result. Grade C
		// pays 20 at every difficulty. A difficulty not listed leaves the reward at 0.
		int itemsAdd = 0;
		
		switch(_dancecontrol.GetCurrentDifficulty())
		{
			case DanceControl.DanceDifficulty.Easy:
				if(rt == 1)
		        {
					itemsAdd = 50;
		        }
		        else if(rt == 2)
		        {
					itemsAdd = 40;
		        }
		        else if(rt == 3)
		        {
					itemsAdd = 20;
		        }
				break;
			case DanceControl.DanceDifficulty.Normal:
				if(rt == 1)
		        {
					itemsAdd = 100;
		        }
		        else if(rt == 2)
		        {
					itemsAdd = 80;
		        }
		        else if(rt == 3)
		        {
					itemsAdd = 20;
		        }
				break;
			case DanceControl.DanceDifficulty.Hard:
				if(rt == 1)
		        {
					itemsAdd = 250;
		        }
		        else if(rt == 2)
		        {
					itemsAdd = 100;
		        }
		        else if(rt == 3)
		        {
					itemsAdd = 20;
		        }
				break;
		}
		
		// The label shows only this round's reward, and AddGameCoins receives the same value.
		_coin.text = itemsAdd.ToString();
		PlayerPrefsKey.AddGameCoins(itemsAdd);
	}
	
}
