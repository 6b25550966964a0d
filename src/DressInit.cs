/*
 * Applies a character's saved skin when it starts, and its PlayerType decides how materials are
 * loaded from Resources. Most character types read one material path stored under PlayerName plus
 * "Path". The parrot couple reads the dress SaveName stored under PlayerName itself, the entry
 * DressControl writes, and loads Body, Wings and Tail materials from that folder. A stored flag
 * also shows or hides an optional Christmas hat.
 */
using UnityEngine;

public class DressInit : MonoBehaviour {
	public string PlayerName="ParrotSkinOne";
	public string DefaultSkinName="PlayerSkin1";
	public SkinnedMeshRenderer Body;
	public SkinnedMeshRenderer Tail;
	public SkinnedMeshRenderer Wings;
	public MeshRenderer[] RenderEyes;

	public GameObject christmasHat;


	public PlayerAniController.PlayerType PlayerType=PlayerAniController.PlayerType.ParrotCouple;

	[Header ("Girl")]
	public SkinnedMeshRenderer EarRing;
	public SkinnedMeshRenderer Eyes;
	public SkinnedMeshRenderer Hair1;
	public SkinnedMeshRenderer Hair2;
	public SkinnedMeshRenderer Pants;
	public SkinnedMeshRenderer Shoes;
	public SkinnedMeshRenderer Top;

	// Use this for initialization
	void Start () {
		//设置走的皮肤
		if (PlayerType == PlayerAniController.PlayerType.Mouse || 
			PlayerType == PlayerAniController.PlayerType.Cat || 
			PlayerType == PlayerAniController.PlayerType.Dog ||
			PlayerType == PlayerAniController.PlayerType.ThreeGiraffe||
			PlayerType == PlayerAniController.PlayerType.Crocodile ||
			PlayerType == PlayerAniController.PlayerType.Rabbit ||
			PlayerType == PlayerAniController.PlayerType.KingKong||
			PlayerType == PlayerAniController.PlayerType.Default) {
			
			// Falls back to DefaultSkinName when no path is stored, and the result is used
			// directly as a Resources path.
			string PlayerPath = PlayerPrefs.GetString (PlayerName + "Path", DefaultSkinName);
			Body.material = Resources.Load<Material>(PlayerPath);
		}
		else if (PlayerType == PlayerAniController.PlayerType.ParrotCouple)
		{
			string Now= PlayerPrefs.GetString (PlayerName, DefaultSkinName);
			// Example: a stored value S loads S/Body, S/Wings and S/Tail.
			Body.material = Resources.Load<Material>(Now+"/Body");
			Wings.material = Resources.Load<Material>(Now+"/Wings");
			Tail.material = Resources.Load<Material>(Now+"/Tail");
		}
		else if (PlayerType == PlayerAniController.PlayerType.SweetGirl)
		{
		}
		else if(PlayerType == PlayerAniController.PlayerType.Fox)
		{
			string PlayerPath = PlayerPrefs.GetString (PlayerName + "Path", DefaultSkinName);
			Body.material = Resources.Load<Material>(PlayerPath);

			// The eye material comes from the part after an underscore: a path A_B loads Eye/Eye_B
			// for both eyes, and a path with no underscore or with more than one keeps the current
			// eye materials; RenderEyes needs two entries.
			string[] EyeTypes = PlayerPath.Split ('_');
			if (EyeTypes.Length == 2) {
				RenderEyes[0].material = Resources.Load ("Eye/Eye_"+EyeTypes[1], typeof(Material)) as Material;
				RenderEyes[1].material = Resources.Load ("Eye/Eye_"+EyeTypes[1], typeof(Material)) as Material;
			}
		}
		else if (PlayerType == PlayerAniController.PlayerType.Giraffe) {
			string PlayerPath = PlayerPrefs.GetString (PlayerName + "Path", DefaultSkinName);

			// Renderer.materials returns a copy, so the array is edited and assigned back; the
			// skin goes into slot 1, so Body needs at least two materials.
			Material[] mats = Body.materials;
			mats [1] = Resources.Load<Material> (PlayerPath);

			Body.materials = mats;
		}

		// The hat is optional; when it is assigned, it is shown only if the ChristmasHat flag is
		// 1.
		if (christmasHat != null) {
			if (PlayerPrefs.GetInt ("ChristmasHat", 0) == 1) {
				christmasHat.SetActive (true);
			} else
				christmasHat.SetActive (false);
		}
	}
}
