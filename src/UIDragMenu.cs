/*
 * Runs the puzzle menu. Start shows a banner ad when an ads manager exists, restores the music and
 * sound volumes from PlayerPrefs into the sliders and audio sources, and shows the guide panel
 * once. Slider changes go through SetMusicValue and SetSoundValue, which swap the button sprite,
 * save the value and apply it. Exiting goes to the Games scene, through an interstitial when ads
 * are present. Entering a puzzle stores the chosen texture name and then loads PuzzleGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIDragMenu : MonoBehaviour {
	public GameObject GuidePanel;

	public Slider  MusicSlider;
	public Slider SoundSlider;
	public AudioSource MusicAudio;
	public AudioSource SoundAudio;

	public AudioClip ClickClip;
	public AudioClip FlipClip;

	public Image MusicButton;
	public Sprite[] MusicSprites;

	public Image SoundButton;
	public Sprite[] SoundSprites;
	// Use this for initialization
	void Start () {
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}
		//Init Sound Music
		float musicValue = PlayerPrefs.GetFloat("PuzzleMusicVolume",1);
		MusicSlider.value = musicValue;
		SetMusicValue(musicValue);

		float soundValue = PlayerPrefs.GetFloat("PuzzleSoundVolume",1);
		SoundSlider.value = soundValue;
		SetSoundValue(soundValue);

        // A missing key reads as 0, so the guide shows only on the first run, and the flag is
        // saved before the panel appears.
        if(PlayerPrefs.GetInt("PuzzleMenuGuide") == 0){
            PlayerPrefs.SetInt("PuzzleMenuGuide", 1);
            GuidePanel.SetActive(true);
        }
	}


	public void OnFlip(){
        if (GuidePanel.activeSelf)
        {
            GuidePanel.SetActive(false);
        }
		SoundAudio.PlayOneShot (FlipClip);
	}

	/// <summary>
	/// 退出游戏
	/// </summary>
	public void ExitGame(){
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds();
		}
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowInterstitialAds("Games");
		}else{
			SceneManager.LoadScene("Games");
		}
	}
	/// <summary>
	/// 进入游戏
	/// </summary>
	/// <param name="TextureName">外表名.</param>
	public void EnterGame(string TextureName){
		PlayerPrefs.SetString("PuzzleTextureName",TextureName);
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds();
		}
		SceneManager.LoadScene("PuzzleGame");
	}

	public void OnMusicValueChanged(float value){
        SetMusicValue(value);
	}
	void SetMusicValue(float value){
		// At 0.01 or below the sprite in slot 1 is shown, so MusicSprites needs at least two
		// entries.
		if(value <=0.01f){
			MusicButton.sprite = MusicSprites[1];
		}else{
			MusicButton.sprite = MusicSprites[0];
		}
		PlayerPrefs.SetFloat("PuzzleMusicVolume", value);
		MusicAudio.volume = value;
	}
	
	public void OnSoundValueChanged(float value){
        SetSoundValue(value);
	}
	void SetSoundValue(float value){
		if(value <=0.01f){
			SoundButton.sprite = SoundSprites[1];
		}else{
			SoundButton.sprite = SoundSprites[0];
		}
		PlayerPrefs.SetFloat("PuzzleSoundVolume", value);
		SoundAudio.volume = value;
	}
}
