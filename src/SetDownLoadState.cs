/*
 * Holds inspector references to a package name, its download and open sprite objects, and a
 * UIGames component.
 */
using UnityEngine;

public class SetDownLoadState : MonoBehaviour {
	public string PackageName;
	public GameObject DownLoadSprite;
	public GameObject OpenSprite;
	public UIGames GamesSet;

	public void SetInstallState() {
	}
}
