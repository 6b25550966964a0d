/*
 * Loads scenes from UI buttons and hides any banner ad first; GoWalkScene picks a scene by the
 * saved BGIndex, and ChangeScene records a follow-up scene before it loads SceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIChangeScene : MonoBehaviour
{
	public string SceneName;
	public string[] WalkSceneNames;
	public string NextSceneName = "WalkScene";

	public void GoWalkScene()
	{
		int index = PlayerPrefs.GetInt("BGIndex", 0);
		// BGIndex defaults to 0 and is used unchecked, so it must stay within WalkSceneNames.
		string sceneName = WalkSceneNames[index];
		if (!string.IsNullOrEmpty(sceneName))
		{
			if (MobileAdsManager.Instance)
			{
				MobileAdsManager.Instance.HideBannerAds();
			}
			SceneManager.LoadScene(sceneName);
		}
	}

	public void ChangeScene()
	{
		if (MobileAdsManager.Instance)
		{
			MobileAdsManager.Instance.HideBannerAds();
		}
        // Stored before loading so a loading scene such as UILoading, which reads
        // PlayerPrefsKey.NextScene, knows what to load next.
        PlayerPrefsKey.NextScene = NextSceneName;
		SceneManager.LoadScene(SceneName);
	}
}
