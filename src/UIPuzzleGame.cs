/*
 * Handles the puzzle scene's panels and end-of-game display. Pause and resume switch timeScale
 * between 0 and 1 along with the pause panel. Reset, peek and exit set it back to 1 first, so
 * neither this scene nor the next one is left frozen. Start reads the texture name chosen in the
 * menu and maps it to a store link, an icon index and a display name. GameFinished shows these,
 * and DownLoad opens the link.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIPuzzleGame : MonoBehaviour {
	public GameObject PausePanel;
	public GameObject FailedPanel;
	public GameObject SuccessPanel;
	public GameObject PeekPanel;
	public GameObject FireWorks;

	public Text GameNameText;
	public Image GameIconImage;
	public AudioSource MusicSource;
	public Sprite[] GameIcons;

	private string LinkUrl = string.Empty;
	private int IconId;
	private string GameName = string.Empty;
	// Use this for initialization
	void Start () {
		// GameFinished and DownLoad rely on the values filled in here.
		GetLinkID();
	}
	/// <summary>
	/// 暂停游戏
	/// </summary>
	public void PauseGame(){
		Time.timeScale = 0;
		PausePanel.SetActive(true);
	}
	/// <summary>
	/// 恢复游戏
	/// </summary>
	public void ResumeGame(){
		Time.timeScale = 1;
		PausePanel.SetActive(false);
	}
	/// <summary>
	/// 重置游戏
	/// </summary>
	public void ResetGame(){
		// Clears only timeScale and the pause and failed panels; the success and peek panels stay
		// as they are.
		Time.timeScale = 1;
		if( PausePanel.activeSelf){
			PausePanel.SetActive(false);
		}
		if(FailedPanel.activeSelf){
			FailedPanel.SetActive(false);
		}
	}
	/// <summary>
	/// 显示速览
	/// </summary>
	public void ShowPeek(){
		// Peek closes the pause panel and restarts time, so the game keeps running while the peek
		// panel is shown.
		Time.timeScale = 1;
		PausePanel.SetActive(false);
		PeekPanel.SetActive(true);
	}
	/// <summary>
	/// 隐藏速览
	/// </summary>
	public void HidePeek(){
		PeekPanel.SetActive(false);
	}
	/// <summary>
	/// 退出游戏
	/// </summary>
	public void ExitGame(){
		// timeScale is global, so it is reset before leaving to keep PuzzleMenu from loading
		// paused.
		Time.timeScale = 1;
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowInterstitialAds("PuzzleMenu");
		}else{
			SceneManager.LoadScene("PuzzleMenu");
		}
	}
	/// <summary>
	/// 游戏失败
	/// </summary>
	public void GameFailed(){
		FailedPanel.SetActive(true);
	}
	/// <summary>
	/// 游戏完成
	/// </summary>
	public void GameFinished(){
		SuccessPanel.SetActive(true);
		// IconId indexes GameIcons, so the array needs a sprite for every index set below, 0
		// through 22.
		GameIconImage.sprite = GameIcons[IconId];
		GameNameText.text = GameName;
		MusicSource.Stop();
		FireWorks.SetActive(true);
	}

	public void DownLoad(){
		// Opens the link GetLinkID chose, which is the default link when the texture name matched
		// no case.
		Application.OpenURL(LinkUrl);
	}

	void GetLinkID(){
		// With no saved name, the key falls back to Panda, which gives index 16.
		string TextureName = PlayerPrefs.GetString("PuzzleTextureName","Panda");
		// A name that matches no case keeps this default link, with IconId left at 0 and GameName
		// empty, because only the link gets a default.
		LinkUrl = "market://details?id=com.example.app03";
		switch(TextureName){
			case "BearPlush":
			LinkUrl = "market://details?id=com.example.app01";
			IconId = 0;
			GameName = "Talking Bear Plush";
			break;
			case "Bunny":
			LinkUrl = "market://details?id=com.example.app02";
			IconId = 1;
			GameName = "Talking Bunny";
			break;
			case "Cat":
			LinkUrl = "market://details?id=com.example.app03";
			IconId = 2;
			GameName = "Talking Cat";
			break;
			case "Chicken":
			LinkUrl = "market://details?id=com.example.app04";
			IconId = 3;
			GameName = "Talking Chicken";
			break;
			case "Crocodile":
			LinkUrl = "market://details?id=com.example.app05";
			IconId = 4;
			GameName = "Talking Bath Crocodile";
			break;
			case "Crown":
			LinkUrl = "market://details?id=com.example.app06";
			IconId = 5;
			GameName = "Talking Crown";
			break;
			case "Dog":
			LinkUrl = "market://details?id=com.example.app07";
			IconId = 6;
			GameName = "Talking Dog";
			break;
			case "DogCrazy":
			LinkUrl = "market://details?id=com.example.app08";
			IconId = 7;
			GameName = "Talking Dog Crazy";
			break;
			case "Donkey":
			LinkUrl = "market://details?id=com.example.app09";
			IconId = 8;
			GameName = "Talking Donkey";
			break;
			// Three zoo textures share one entry: each gives index 9 and the same link and name.
			case "Elephant_Zoo":
			case "Giraffe_Zoo":
			case "Lion_Zoo":
			LinkUrl = "market://details?id=com.example.app10";
			IconId = 9;
			GameName = "Talking Circus Friends";
			break;
			case "Fox":
			LinkUrl = "market://details?id=com.example.app11";
			IconId = 10;
			GameName = "Talking Fox";
			break;
			// Giraffe and Giraffe_Zoo are separate cases, because switch matching is exact and
			// case-sensitive.
			case "Giraffe":
			LinkUrl = "market://details?id=com.example.app12";
			IconId = 11;
			GameName = "Talking Giraffe";
			break;
			case "Lion":
			LinkUrl = "market://details?id=com.example.app13";
			IconId = 12;
			GameName = "Talking Lion";
			break;
			case "MonkeyBoy":
			LinkUrl = "market://details?id=com.example.app14";
			IconId = 13;
			GameName = "Talking Monkey Boy";
			break;
			case "Mouse":
			LinkUrl = "market://details?id=com.example.app15";
			IconId = 14;
			GameName = "Talking Mouse";
			break;
			case "Ostrich":
			LinkUrl = "market://details?id=com.example.app16";
			IconId = 15;
			GameName = "Talking Ostrich";
			break;
			case "Panda":
			LinkUrl = "market://details?id=com.example.app17";
			IconId = 16;
			GameName = "Talking Panda";
			break;
			case "Parrot":
			LinkUrl = "market://details?id=com.example.app18";
			IconId = 17;
			GameName = "Talking Parrot";
			break;
			case "PrettyGirl":
			LinkUrl = "market://details?id=com.example.app19";
			IconId = 18;
			GameName = "Talking Pretty Girl";
			break;
			case "PumpkinWizard":
			LinkUrl = "market://details?id=com.example.app20";
			IconId = 19;
			GameName = "Talking Pumpkin Wizard";
			break;
			case "SantaClaus":
			LinkUrl = "market://details?id=com.example.app21";
			IconId = 20;
			GameName = "Talking Santa Claus";
			break;
			case "Scarecrow":
			LinkUrl = "market://details?id=com.example.app22";
			IconId = 21;
			GameName = "Talking Scarecrow";
			break;
			case "TyrannosaurusRex":
			LinkUrl = "market://details?id=com.example.app23";
			IconId = 22;
			GameName = "Talking Tyrannosaurus Rex";
			break;
		}
	}
}
