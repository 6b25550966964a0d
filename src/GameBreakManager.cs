/*
 * Runs one breakout round as a state machine stepped from Update. In NotStarted it waits for a tap
 * that is not on the UI and launches every Ball found at Start. In Playing it watches for every
 * Block destroyed or no Ball left, then switches to Completed or Failed. Score and coins arrive
 * from other scripts through the static instance, and the best score is saved to PlayerPrefs as it
 * rises. Completed and Failed both show the result panel and pass the round's coins on through
 * EarnCoin. The exit key and dialog buttons pause through timeScale and can end the round early.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// The AudioSource component allows the ability to play sounds
[RequireComponent(typeof(AudioSource))]
public class GameBreakManager: MonoBehaviour {
	
	/// <summary>
	/// Set in Awake so other scripts can reach it from their collision callbacks; if several
	/// managers exist, the last one to wake wins.
	/// </summary>
	public static GameBreakManager instance;
	
	public GUIText FeedbackText;
	
	// Customizable game text
	public string GameNotStartedText;
	public string GameCompletedText;
	public string GameFailedText;
	
	// Audio
	public AudioClip StartSound;
	public AudioClip FailedSound;
	
	/// <summary>
	/// Only SwitchTo assigns this; Update reads it each frame to choose which checks to run.
	/// </summary>
	private GameState currentState;
	
	// Block objects
	private Block[] allBlocks;
	
	// Ball objects
	private Ball[] allBalls;
    public GameObject _objresult;
    public GameObject _objmain;
    public GameObject _objissure;

    public UILabel label_score;
    public UILabel label_best_score;
    public UILabel label_coin;
    public UILabel win_you_score;
    public UILabel win_you_coin;
    public UILabel win_best_score;
    public int coin;
    public int score;
    public int best_score;
    /// <summary>
    /// Hit-chain state shared with Block and EmitParticlesOnHit. Being static, it outlives a scene
    /// reload, so InitData clears it for each new round.
    /// </summary>
    public static bool is_touched;
    /// <summary>
    /// Counts hits since the chain was last cleared. Block scores 5 for the first block and 5 ×
    /// touch_count after that, so three blocks in a row score 5, 5, then 10.
    /// </summary>
    public static int touch_count;
	
	void Awake() {
		instance = this;
	}
	void Start () {		
		// timeScale is global and outlives a scene load, so a reload made while the exit dialog
		// held it at 0 would otherwise start frozen.
		Time.timeScale = 1;
		// Get all Block and Ball objects in the scene
		allBlocks = FindObjectsOfType (typeof(Block)) as Block[];
		allBalls = FindObjectsOfType (typeof(Ball)) as Ball[];
		
		SwitchTo (GameState.NotStarted);
        _objresult.SetActive(false);
        _objmain.SetActive(true);
        _objissure.SetActive(false);
        InitData();
        gmTerminator.gm.gmst_findChangeText2(UnityEngine.GameObject.Find("UI Root"), "Panel_GameOver/Box/LabelHighScore", "最高分：",0);
    }
    void InitData() {
        coin = 0;
        score = 0;
        is_touched = false;
        touch_count = 0;
        // The saved best is read once per round; after that SetScore keeps it current and saves it
        // again.
        best_score = PlayerPrefs.GetInt("GameBreakBestScore", 0);
        label_score.text = score.ToString();
        label_best_score.text = best_score.ToString();
        win_best_score.text = best_score.ToString();
        label_coin.text = coin.ToString();
    }
	public void SetScore(int num) {
        score += num;
        // Because the test is >=, a tie also rewrites the stored key, and once the score passes
        // the old best every later call saves again.
        if (score >= best_score) {
            best_score = score;
            PlayerPrefs.SetInt("GameBreakBestScore", best_score);
        }
        label_score.text = score.ToString();
        label_best_score.text = best_score.ToString();
        win_best_score.text = best_score.ToString();
    }
    public void SetCoin(int num) {
        coin += num;
        label_coin.text = coin.ToString();
    }

    bool IsMouseOverUI {
        get {
            Vector3 mousePosition = Input.mousePosition;
            // Any hit by UICamera counts as over the UI; Update uses this so a tap on a button
            // does not launch the balls.
            GameObject selectedObject = UICamera.Raycast(mousePosition) ? UICamera.lastHit.collider.gameObject : null;
            if (selectedObject != null) {
                return true;
            }
            return false;
        }
    }
	
	void Update() {
        gmTerminator.gm.gmst_keydown(() => {
            gmTerminator.gm.gmst_showNowSencen();
            gmTerminator.gm.gmst_getGameObjectScript(gameObject);
        });
        if (Input.GetKeyDown("escape")) {
            ButtonIsExitGame();
        }
		switch (currentState) {
		case GameState.NotStarted:
                if (IsMouseOverUI) {
                    return;
                }
			if (Input.GetMouseButtonDown (0)) {
				for (int i = 0; i < allBalls.Length; i++) {
					allBalls [i].Launch ();
				}
				Time.timeScale = 1;
				SwitchTo (GameState.Playing);
				return;
			}
			break;
		case GameState.Playing:
			// Stays true only when every Block has BlockIsDestroyed set; the first live block
			// clears it and stops the scan.
			bool blocksStillExist = true;
			for (int i = 0; i < allBlocks.Length; i++) {
				if (allBlocks [i].BlockIsDestroyed == false) {
					blocksStillExist = false;
					break;
				}
			}
			// Searches the scene again each frame instead of using allBalls, so a destroyed Ball
			// no longer counts.
			if (FindObjectOfType(typeof(Ball)) == null) {
				SwitchTo (GameState.Failed);
			}
			if (blocksStillExist) {
				SwitchTo (GameState.Completed);
			}
			return;
		default:
			return;
		}
	}
	
	public void SwitchTo(GameState newState) {
		currentState = newState;
		AudioSource audio = GetComponent<AudioSource>();
		
		// NotStarted shares the default branch, so any unlisted state also shows the not-started
		// text.
		switch (currentState) {
		case GameState.NotStarted:
		default:
			DisplayText (GameNotStartedText);
			break;
		case GameState.Playing:
			audio.PlayOneShot (StartSound);
			DisplayText (string.Empty);
			break;
		case GameState.Completed:
			audio.PlayOneShot (StartSound);
			DisplayText (GameCompletedText);
            _objresult.SetActive(true);
            _objmain.SetActive(false);
            win_you_coin.text = coin.ToString();
            win_you_score.text = score.ToString();
            EarnCoin();
			break;
		case GameState.Failed:
			audio.PlayOneShot (FailedSound);
            FailedCall();
			break;
		}
	}
    void FailedAdsCall() {
        // Removes itself from InterstitialClosed before running FailedCall, so one subscription
        // leads to exactly one call.
        MobileAdsManager.Instance.InterstitialClosed -= FailedAdsCall;
        FailedCall();
    }
    void FailedCall() {
        DisplayText(GameFailedText);
        _objresult.SetActive(true);
        _objmain.SetActive(false);
        win_you_coin.text = coin.ToString();
        win_you_score.text = score.ToString();
        EarnCoin();
    }
	
	void DisplayText(string text) {
		FeedbackText.text = text;
	}
	
	IEnumerator RestartAfter(float seconds) {
		yield return new WaitForSeconds (seconds);
		Restart ();
	}
	
	public void Restart() {
		//Restart game by loading the scene over again
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ButtonIsExitGame() {
        // If the result panel is up, exiting leaves the game. In Failed or Completed without that
        // panel, nothing happens. Otherwise the confirm dialog opens and time stops.
        if (_objresult.activeSelf) {
            ExitLittleGame();
        } else {
            if (currentState == GameState.Failed || currentState == GameState.Completed) {

            } else {
                _objissure.SetActive(true);
                Time.timeScale = 0;
            }
        }
    }
    public void ButtonYes() {
        _objissure.SetActive(false);
        // Confirming the exit ends the round as Completed, so the result panel shows and the
        // round's coins are awarded.
        SwitchTo(GameState.Completed);
    }
    /// <summary>
    /// Declining goes back to the round as it was: a round in play resumes at once; before the
    /// first tap it returns to NotStarted, and timeScale stays 0 until that tap sets it back to 1.
    /// </summary>
    public void ButtonNo() {
        _objissure.SetActive(false);
        if (currentState == GameState.Playing) {
            Time.timeScale = 1;
        } else {
            SwitchTo(GameState.NotStarted);
        }
    }
	public void BackTOSelectGameScene(){
        ExitLittleGame();
    }
    void ExitLittleGame() {
        AddHappyValue();
        // The "Games" scene name is passed to the interstitial call, or loaded here when there is no
        // ads manager.
        if (MobileAdsManager.Instance) {
            MobileAdsManager.Instance.ShowInterstitialAds("Games");
        } else {
            SceneManager.LoadScene("Games");
        }
    }
    void AddHappyValue() {
    }
    void EarnCoin() {
        // Runs from both the Completed and the Failed paths and passes on this round's coin total.
        PlayerPrefsKey.AddGameCoins(coin);
    }
}
