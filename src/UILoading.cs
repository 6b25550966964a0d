/*
 * Shows a loading screen for the scene named in PlayerPrefsKey.NextScene. It picks a random tip,
 * then starts an async load with activation held back. The coroutine only sets _fillTarget and
 * Update eases the fill image toward it, so the scene activates only after the bar visibly reaches
 * full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILoading : MonoBehaviour{
	public string SceneName = "WalkScene";
	public float ProgressBarSpeed = 2.0f;
	public Image LoadingImage;
	public Text LoadingInfo;
	protected float _fillTarget;

    string[] infoDescription = new string[5] {
            "Playing in the playground",
            "Close to rides and ride",
            "Try to jump over the low railings",
            "Enjoy the scenery on the Ferris wheel",
            "Try a bumper car"
        };

    string[] infoDescription2 = new string[3] {
            "Destroy all buildings",
            "Gorillas can grow",
            "Destroy cars and trees"
        };

	protected AsyncOperation _asyncOperation;

	void Start()
	{
		LoadingImage.fillAmount = 0f;
        // Overrides the inspector default, so NextScene must be set, for example by
        // UIChangeScene.ChangeScene, before this scene starts.
        SceneName = PlayerPrefsKey.NextScene;

        if (SceneName.CompareTo("DestroyScene") == 0)
        {
            LoadingInfo.text = infoDescription2[Random.Range(0, infoDescription2.Length)];
        }
        else
        {
            LoadingInfo.text = infoDescription[Random.Range(0, infoDescription.Length)];
        }
        
		StartCoroutine(LoadAsynchronously());
	}
	protected virtual void Update()
	{
		// At speed 2 the bar moves at most 2 fill units per second, so a full bar takes at least
		// half a second.
		LoadingImage.fillAmount = Approach(LoadingImage.fillAmount, _fillTarget, Time.deltaTime * ProgressBarSpeed);
	}
	
	protected virtual IEnumerator LoadAsynchronously()
	{
		_asyncOperation = SceneManager.LoadSceneAsync(SceneName);
		_asyncOperation.allowSceneActivation = false;
		
		// With activation off, progress stops at 0.9, so the loop waits for 0.9 rather than 1.
		while (_asyncOperation.progress < 0.9f)
		{
			_fillTarget = _asyncOperation.progress;
			yield return null;
		}
		
		_fillTarget = 1f;
		
		// The exact float comparison holds because Approach snaps to the target instead of
		// overshooting it.
		while (LoadingImage.fillAmount != _fillTarget)
		{
			yield return null;
		}
		
		_asyncOperation.allowSceneActivation = true;
	}

	/// <summary>
	/// Moves from toward to by amount without passing it; for example, 0.8 toward 1 by 0.3 gives 1,
	/// and 0.5 toward 0.2 by 0.1 gives 0.4.
	/// </summary>
	public static float Approach(float from, float to, float amount)
	{
		if (from < to)
		{
			from += amount;
			if (from > to)
			{
				return to;
			}
		}
		else
		{
			from -= amount;
			if (from < to)
			{
				return to;
			}
		}
		return from;
	}
}
