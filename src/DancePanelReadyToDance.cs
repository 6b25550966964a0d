/*
 * Pre-dance countdown panel. StartReadyCountDown shows "3" and activates it, then Update steps
 * down once per accumulated second through "2", "1" and "Go". One second after "Go" it resets the
 * count, sets DanceControl to the Dance state and deactivates itself.
 */
using UnityEngine;

public class DancePanelReadyToDance : MonoBehaviour {

	public UILabel _label;
	public DanceControl _dancecontrol;
	
	private float _time_add;
	private int _begin_num = 3;
	// Use this for initialization
	void Start () {
		_begin_num = 3;
	}
	
	// Update is called once per frame
	void Update () {
		ChangeUIlabel();
	}
	
	private void ChangeUIlabel()
	{
		_time_add += Time.deltaTime;
		if(_time_add >= 1)
		{
			_time_add = 0;
			_begin_num --;
			if(_begin_num <= -1)
			{
				ChangeToDanceState();
			}
			else if(_begin_num <= 0)
			{
				_label.text = "Go";
			}
			else
			{
				_label.text =_begin_num.ToString();
			}
		}
	}
	
	private void ChangeToDanceState()
	{
		_begin_num = 3;
		_dancecontrol.SetCurrentState(DanceControl.DanceState.Dance);
		gameObject.SetActive(false);
	}
	
	public void StartReadyCountDown()
	{
		_label.text = "3";
		gameObject.SetActive(true);
	}
	
}
