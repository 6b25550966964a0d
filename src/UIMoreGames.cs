/*
 * Opens a given app link. On close it waits half a second, asks UIOutDoor's instance to show ads
 * if one exists, and then hides this panel.
 */
using UnityEngine;

public class UIMoreGames : MonoBehaviour{

	public void ClickMoreApp(string AppUrl)
	{
		Application.OpenURL(AppUrl);
	}

	public void CloseMoreApp()
	{
		Invoke("WaitToCloseMoreApp",0.5f);
	}

	void WaitToCloseMoreApp()
	{
		if (UIOutDoor.instance)
		{
			UIOutDoor.instance.ShowAds();
		}
		gameObject.SetActive(false);
	}
}
