/*
 * Timing bar for each arrow round. Update raises _value_add by a difficulty-dependent step and
 * maps it onto zones that DanceProgressControl reads when grading. At 1 the bar reports a timeout
 * only if arrows were showing at the last reset and no beat has cleared the flag since, then
 * restarts from 0. It also refreshes the music progress, name, remaining time and score, and
 * requests the end-ready state near the end of the track.
 */
using UnityEngine;

public class TopProgress : MonoBehaviour {
	
	public enum TopProgressState
    {
        Begin,		//开始
		Normal,		//无奖励
		Good,		//良好
		Great,		//伟大
		Perfect,	//完美	
		End			//结束
    }	
	
	private TopProgressState _current_progresstate;
	public UISlider _slider;
	public DanceProgressControl _danceprogresscontrol;
	public DanceHowToPlay _dancehowtoplay;
	public DanceControl _dancecontrol;	
	
	/// <summary>
	/// This is the step per tick on Easy; Normal adds half again (0.0105) and Hard doubles it
	/// (0.014). On Easy a full bar takes 143 ticks, at least about 2.9 seconds.
	/// </summary>
	private const float Value_Add = 0.007f;
	private bool _progress_Iseffective = false;	
	
	public UISlider _musicpro;
	public UILabel _musicname,_muisctime;
	public UILabel _fraction;
	// Use this for initialization
	void Start () {
		ResetSliderValue();
	}
	
	// Update is called once per frame
	void Update () {
		ChangeSliderValue();
		ChangeProgressState();
	}
	
	public TopProgressState GetCurrentProgressState()
	{
		return _current_progresstate;
	}
	
	public void SetProgressIsEffective(bool var)
	{
		_progress_Iseffective = var;	
	}
	
	private float _value_add;
	private float time_add;
	//改变slider值
	private void ChangeSliderValue()
	{
		// While the guide shows step 2 or 3, the bar and its zone stay frozen.
		if(_dancehowtoplay.GetIsStep2() || _dancehowtoplay.GetIsStep3())
		{
			return;
		}
		time_add += Time.deltaTime;
		// The counter resets to 0 instead of subtracting 0.02, so the bar advances at most one
		// step per frame. Below 50 frames per second it therefore runs slower.
		if(time_add >= 0.02)
		{
			time_add = 0;
			_value_add += GetValueAdd();
			_slider.value = _value_add;
		}
	}
	
	private float GetValueAdd()
	{
		switch(_dancecontrol.GetCurrentDifficulty())
		{
			case DanceControl.DanceDifficulty.Easy:
				return Value_Add;
			case DanceControl.DanceDifficulty.Normal:
				return Value_Add + Value_Add * 0.5f;
			case DanceControl.DanceDifficulty.Hard:
				return Value_Add * 2;
		}
		return Value_Add;
	}
	
	private void ChangeProgressState()
	{
		// The zones are symmetric around the Perfect window of 0.7 to 0.8. For example, 0.72 is
		// Perfect, 0.83 is Great and 0.88 is Good. Guide step 2 appears from 0.5 and step 3 from
		// 0.75.
		if(_value_add >= 0 && _value_add <= 0.6f)
		{
			if(_value_add >= 0.5f)
			{
				_dancehowtoplay.ShowStep(2);	
			}
			_current_progresstate = TopProgressState.Normal;
		}
		else if(_value_add > 0.6f && _value_add <= 0.65f)
		{
			_current_progresstate = TopProgressState.Good; 			
		}
		else if(_value_add > 0.65f && _value_add <= 0.7f)
		{
			_current_progresstate = TopProgressState.Great; 	
		}
		else if(_value_add > 0.7f && _value_add <= 0.8f)
		{
			if(_value_add >= 0.75f)
			{
				_dancehowtoplay.ShowStep(3);
			}
			_current_progresstate = TopProgressState.Perfect; 	
		}
		else if(_value_add > 0.8f && _value_add <= 0.85f)
		{
			_current_progresstate = TopProgressState.Great; 	
		}
		else if(_value_add > 0.85f && _value_add <= 0.9f)
		{
			_current_progresstate = TopProgressState.Good; 	
		}
		else if(_value_add > 0.9f && _value_add < 1)
		{
			_current_progresstate = TopProgressState.Normal;
		}
		else if(_value_add >= 1)
		{
			_current_progresstate = TopProgressState.End;
			End();
		}
		
		_musicpro.value = _dancecontrol.GetCurrentMusicTime()/_dancecontrol.GetMusicLength();
		_musicname.text = DanceData.music_list[_dancecontrol.GetCurrentMusicTag(),0];
		_muisctime.text = GetTime();
		
		_fraction.text = string.Empty + _dancecontrol.GetCurrentFraction();
		
		// Checked every frame once the track is within one second of its end.
		if(_dancecontrol.GetCurrentMusicTime() >= _dancecontrol.GetMusicLength() - 1)
		{
			_dancecontrol.SetCurrentState(DanceControl.DanceState.DanceEndReady);
		}
	}
	
	/// <summary>
	/// Remaining time as minutes and two-digit seconds. 125 s gives "2:05" and 60 s gives "1:00".
	/// </summary>
	private string GetTime()
	{
		int remain = (int)(_dancecontrol.GetMusicLength() -  _dancecontrol.GetCurrentMusicTime());
		return (remain / 60).ToString() + ":" + (remain % 60).ToString("00");
	}
	
	/// <summary>
	/// Timeout reporting is armed only if a sequence is showing when the bar restarts, and Beat
	/// disarms it.
	/// </summary>
	private void Begin()
	{
		if(_danceprogresscontrol.GetArrowIsShow())
		{
			_progress_Iseffective = true;
		}
		else
		{
			_progress_Iseffective = false;
		}
	}
	
	private void End()
	{
		if(_danceprogresscontrol != null && _progress_Iseffective)
		{
			_danceprogresscontrol.ProgressTimeFlies();		
		}
							
		ResetSliderValue();
	}

	private void ResetSliderValue()
	{
		 _value_add = 0;
		_slider.value = _value_add;
		Begin();
	}
}
