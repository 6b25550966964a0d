/*
 * Plays music and effect sounds by dance state. SetGirlDanceMusic maps each DanceControl state to
 * an action, using _musicsources for the background track and _soundsourece for one-shot clips.
 */
using UnityEngine;

public class DanceSoundManager : MonoBehaviour {
	public DanceControl _dancecontrol;
	public AudioSource _musicsources,_soundsourece;
	public AudioClip[] _BgMusic;
	public AudioClip _begingready,_endready;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Returns 0 when there is no source or no clip. GetCurrentMusicTime follows the same rule.
	/// </summary>
	public float GetMusicLength()
	{
		float sec = 0.0f;
		if(_musicsources != null && _musicsources.clip != null)
		{
			sec = _musicsources.clip.length;
		}
		return sec;
	}
	
	public float GetCurrentMusicTime()
	{
		float sec = 0.0f;
		if(_musicsources != null && _musicsources.clip != null)
		{
			sec = _musicsources.time;
		}
		return sec;
	}
	
	public void SetGirlDanceMusic(DanceControl.DanceState _currentstate)
	{
		switch (_currentstate)
		{
			case DanceControl.DanceState.DanceBegin:
				PlayBegin();
				break;
			case DanceControl.DanceState.DanceReady:
				PlayReady();
				break;
			case DanceControl.DanceState.Dance:
				PlayDance();
				break;
			case DanceControl.DanceState.DanceEndReady:
				PlayEndReady();
				break;
			case DanceControl.DanceState.DanceEnd:
				PlayEnd();
				break;
		}
	}
	
	/// <summary>
	/// Random.Range with ints excludes its upper bound, so every index is valid, though an empty
	/// array makes the indexing throw.
	/// </summary>
	private void PlayBegin()
	{
		int rnd = Random.Range(0,_BgMusic.Length);
		_musicsources.clip = _BgMusic[rnd];
		_musicsources.Play();
	}
	
	/// <summary>
	/// The chosen track is loaded but not started; entering the Dance state plays it. The music tag
	/// must be a valid index into _BgMusic.
	/// </summary>
	private void PlayReady()
	{
		PlaySound(_begingready);
		_musicsources.Stop();
		_musicsources.clip = _BgMusic[_dancecontrol.GetCurrentMusicTag()];
	}
	
	private void PlayDance()
	{
		_musicsources.Play();
	}
	
	private void PlayEndReady()
	{
		PlaySound(_endready);
		_musicsources.Stop();
	}
	
	private void PlayEnd()
	{
		
	}
	
	public void PlaySound(AudioClip _clip)
	{
		_soundsourece.PlayOneShot(_clip);
	}
	
}
