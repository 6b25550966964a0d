/*
 * Runs a dance round as a four-state machine. A looping ready track and a cycling guide animation
 * play until the first StartDance call switches the music to the one-shot dance clip. Update then
 * tracks soundMain, and five seconds before its clip ends it starts the end dance and schedules
 * DanceEnd, which credits 30 coins per scored tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DanceSceneUI : MonoBehaviour
{

    public enum DanceState
    {
        DanceReady, Dance,
        DanceEndReady, DanceEnd
    }

    public DanceState _current_state = DanceState.DanceReady;
    public DanceAction playAction;

    [Header("Sound")]
    public AudioSource soundMain;
    public GameObject musicPlayer;
    public AudioClip readyChip, danceChip;

    [Header("PlayPanel")]
    public GameObject playPanel;
    public UIProgressBar progressBar;
    public GameObject[] topAdditions;
    public GameObject guideHand;
    public Animator guideAnim;

    [Header("EndPanel")]
    public GameObject[] endAdditions;
    public GameObject endPanel;
    public UILabel coinsLbl;
    public GameObject doubleButton;

    [Header("Particle")]
    public Transform particleParent;
    public GameObject[] additionParticle;

    [Header("Camera")]
    public SpriteRenderer backgroundRender;
    public Color[] backgroundColors;

    /// <summary>
    /// Counts the distinct tags 0 to 2 received by StartDance, so it ranges from 0 to 3.
    /// </summary>
    int score = 0;

    void Start()
    {
        progressBar.value = 0;
        foreach (var item in musicPlayer.GetComponentsInChildren<AudioSource>())
        {
            // Looping keeps the ready track going for as long as the player waits; StartDance
            // turns looping off when it swaps in the dance clip.
            item.loop = true;
        }
        StartCoroutine(ShowGuide());
    }

    int guideIndex = 0;
    IEnumerator ShowGuide()
    {
        yield return new WaitForSeconds(3f);
        // The loop stops once StartDance leaves DanceReady. guideIndex cycles 0 through 5, each
        // value cast to DanceType and used as the trigger name, one every five seconds.
        while (_current_state == DanceState.DanceReady)
        {
            StartGuide(((DanceAction.DanceType)guideIndex).ToString());
            guideIndex++;
            if(guideIndex > 5)
            {
                guideIndex = 0;
            }
            yield return new WaitForSeconds(5f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (_current_state)
        {
            case DanceState.DanceReady:
                break;
            case DanceState.Dance:
                progressBar.value = GetCurrentMusicTime() / GetMusicLength();
                // If soundMain or its clip is missing, both getters return 0, so the end sequence
                // starts on the first Dance frame. Leaving the Dance state keeps this from firing
                // again.
                if (GetCurrentMusicTime() >= GetMusicLength()-5f)
                {
                    DanceEndReady();
                }
                break;
            case DanceState.DanceEndReady:
                break;
            case DanceState.DanceEnd:
                break;
            default:
                break;
        }
    }

    public void StartDance(int _tag = 0)
    {
        // Only the first call switches the state and the music; later calls go straight to scoring
        // and particles.
        if (_current_state == DanceState.DanceReady)
        {
            _current_state = DanceState.Dance;
            foreach (var item in musicPlayer.GetComponentsInChildren<AudioSource>())
            {
                item.loop = false;
                item.clip = danceChip;
                item.Play();
            }
        }

        // Each of tags 0 to 2 scores once, guarded by its top marker still being inactive; a
        // repeated tag or any other tag adds nothing.
        if (_tag == 0 && !topAdditions[0].activeSelf)
        {
            score++;
            topAdditions[0].SetActive(true);
            endAdditions[0].SetActive(true);
        }
        else if (_tag == 1 && !topAdditions[1].activeSelf)
        {
            score++;
            topAdditions[1].SetActive(true);
            endAdditions[1].SetActive(true);
        }
        else if (_tag == 2 && !topAdditions[2].activeSelf)
        {
            score++;
            topAdditions[2].SetActive(true);
            endAdditions[2].SetActive(true);
        }

        // A particle spawns on every call, repeated tags included, so _tag must also be a valid
        // index into additionParticle.
        GameObject go = Instantiate(additionParticle[_tag], particleParent);
        go.transform.localScale = Vector3.one * 0.2f;
        go.transform.localEulerAngles = Vector3.left * 90f;
    }

    public float GetCurrentMusicTime()
    {
        float currentTime = 0.0F;
        if (soundMain != null && soundMain.clip != null)
        {
            currentTime = soundMain.time;
        }
        return currentTime;
    }

    public float GetMusicLength()
    {
        float lengthTime = 0f;
        if (soundMain != null && soundMain.clip != null)
        {
            lengthTime = soundMain.clip.length;
        }
        return lengthTime;
    }

    void DanceEndReady()
    {
        _current_state = DanceState.DanceEndReady;
        playPanel.SetActive(false);
        playAction.PlayEndDance();
        // The five-second delay matches the five seconds Update leaves before the clip ends, so
        // DanceEnd runs about when the music finishes.
        Invoke("DanceEnd", 5f);
    }

    void DanceEnd()
    {
        _current_state = DanceState.DanceEnd;
        // Credits 30 coins per point, so a score of 3 adds and shows 90.
        PlayerPrefsKey.AddGameCoins(score * 30);
        coinsLbl.text = (score * 30).ToString();
        endPanel.SetActive(true);
    }

    public void DoubleCoin()
    {
        // When no rewarded video is ready, the tap does nothing and the button stays visible.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleAdsResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleAdsResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Shows score * 60 and credits the difference, score * 30, since DanceEnd already
            // credited score * 30. A score of 2 shows 120 and adds 60. Hiding the button blocks a
            // second use from it.
            coinsLbl.text = (score * 60).ToString();
            doubleButton.SetActive(false);
            PlayerPrefsKey.AddGameCoins(score * 30);
        }
    }

    public void AddAddition()
    {
        
    }

    public void ClickBackToHome()
    {
        // With int bounds the maximum is excluded, so k is 0 or 1. Without an ads manager the
        // scene loads directly.
        int k = Random.Range(0, 2);
        if (!MobileAdsManager.Instance)
        {
            SceneManager.LoadScene("GameScene");
        }
        else if (k == 0)
        {
            MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
         }
        else
        {
            MobileAdsManager.Instance.ShowSpecialVideo("GameScene");
        }
    }

    public void SetBackgroundColor(string _tag)
    {
        // The string is parsed as an index into backgroundColors; text that is not an integer
        // throws before any color changes.
        backgroundRender.color = backgroundColors[int.Parse(_tag)];
    }

    public void StartGuide(string _tag)
    {
        guideHand.SetActive(true);
        guideAnim.SetTrigger(_tag);
    }

    public void HideGuide()
    {
        guideHand.SetActive(false);
    }
}
