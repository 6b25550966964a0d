// Stand-in for an ad service's "more apps" button (MoreAppsHandler), not the real service: it only
// records whether it shows.
using UnityEngine;

public class MoreAppsHandler : MonoBehaviour
{
	public static MoreAppsHandler Instance;
	public bool Shown { get; private set; }
	void Awake() { Instance = this; }
	public void ShowButton() { Shown = true; }
	public void HideButton() { Shown = false; }
}
