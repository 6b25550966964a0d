/*
 * Settings panel for difficulty and music. Show loads the current choices from DanceControl, and
 * the button handlers change only the local selection. Sure writes both choices back before
 * hiding, while Close hides without writing. Both paths go through Hide, which notifies
 * DanceControl via SetDancePanelSetHide.
 */
using UnityEngine;

public class DancePanelSet : MonoBehaviour {

	public DanceControl _dancecontrol;
	public UILabel _difficulty;
	public UIButton _star1,_star2,_star3;
	private DanceControl.DanceDifficulty _state;
	public DanceMusic[] _dancemuisc_list;
	
	private int _current_tag;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		ChangeDifficultyValue(_dancecontrol.GetCurrentDifficulty());
		ChangeMusicValue(_dancecontrol.GetCurrentMusicTag());
	}
	public void Hide()
	{
		gameObject.SetActive(false);
		_dancecontrol.SetDancePanelSetHide();
	}
	
	public void Close()
	{
		Hide();
	}
	public void Sure()
	{
		_dancecontrol.SetCurrentDifficulty(_state);
		_dancecontrol.SetCurrentMusicTag(_current_tag);
		Hide();
	}
	
	/// <summary>
	/// The button's GameObject name must parse as an integer. "1", "2" and "3" map to Easy, Normal
	/// and Hard, and other numbers are ignored. A non-numeric name makes int.Parse throw a
	/// FormatException.
	/// </summary>
	public void SetDifficulty(GameObject tag)
	{
		switch(int.Parse(tag.gameObject.name))
		{
			case 1:
			ChangeDifficultyValue(DanceControl.DanceDifficulty.Easy);
			break;
			case 2:
			ChangeDifficultyValue(DanceControl.DanceDifficulty.Normal);
			break;
			case 3:
			ChangeDifficultyValue(DanceControl.DanceDifficulty.Hard);
			break;
		}
	}
	private void ChangeDifficultyValue(DanceControl.DanceDifficulty state)
	{
		_state = state;
		switch(_state)
		{
			case DanceControl.DanceDifficulty.Easy:
			 _difficulty.text = "Easy";
			 ChangeStar(1);
			 break;
			case DanceControl.DanceDifficulty.Normal:
			 _difficulty.text = "Normal";
			 ChangeStar(2);
			 break;
			case DanceControl.DanceDifficulty.Hard:
			 _difficulty.text = "Hard";
			 ChangeStar(3);
			 break;
		}
		
	}
	
	/// <summary>
	/// Stars fill from the left, so a count of 2 gives star_1, star_1, star_2. A count outside 1 to
	/// 3 leaves the sprites unchanged.
	/// </summary>
	private void ChangeStar(int num)
	{
		switch(num)
		{
			case 1:
				_star1.normalSprite = "star_1";
				_star2.normalSprite = "star_2";
				_star3.normalSprite = "star_2";
				break;
			case 2:
				_star1.normalSprite = "star_1";
				_star2.normalSprite = "star_1";
				_star3.normalSprite = "star_2";
				break;
			case 3:
				_star1.normalSprite = "star_1";
				_star2.normalSprite = "star_1";
				_star3.normalSprite = "star_1";
				break;
		}
	}
	
	/// <summary>
	/// Music buttons are named from 1, while the tag is a zero-based index into the music list, so
	/// a button named "2" selects index 1.
	/// </summary>
	public void SetMusic(GameObject obj)
	{
		ChangeMusicValue(int.Parse(obj.name) - 1);
	}
	
	/// <summary>
	/// Every list entry gets its index, and only the entry equal to the tag is marked selected. A
	/// tag outside the list leaves all entries unselected.
	/// </summary>
	private void ChangeMusicValue(int tag)
	{
		_current_tag = tag;
		for(int i = 0;i < _dancemuisc_list.Length;i++)
		{
			_dancemuisc_list[i].SetMusicValue(i);
			if(_current_tag == i)
			{
				_dancemuisc_list[i].SetMusicIsCurrentSelect(true);
			}
			else
			{
				_dancemuisc_list[i].SetMusicIsCurrentSelect(false);
			}
		}
	}
}
