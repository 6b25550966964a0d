/*
 * Drives the full-outfit select screen. DressSet entries line up by index with the SelectState,
 * BuyState and BuyPrice lists. Opening the panel reads the saved outfit, marks it, and dresses the
 * preview clown. A click either applies an owned outfit or buys it with game coins. Applying also
 * rewrites the per-slot PlayerPrefs keys that ClownDressControl reads, and the five replace
 * reactions cached in Start supply the list of items each slot can hold.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClownSelectControl : MonoBehaviour {

	public List<ClownDressItems> DressSet;

	public GameObject Panel_Select;
	public GameObject Panel_Dress;
	public GameObject Panel_NoCoin;
	public GameObject Panel_FurnitureInfo;
	public GameObject BackButton; 
	public UILabel CoinLabel;
	public UILabel DressNameLabel;

	public AudioSource AudioSet;
	public AudioClip ClickClip;
	public AudioClip BuyClip;
	
	public SkinnedMeshRenderer ClownRender;
	public Transform TieParent;
	public Transform HairParent;
	public ReactionCollection HairReaction;
	public ReactionCollection FaceReaction;
	public ReactionCollection BodyReaction;
	public ReactionCollection TieReaction;
	public ReactionCollection FeetReaction;
	
	/// <summary>
	/// Each holds the first reaction of its collection, cast by `as`, so it is null when that
	/// reaction is of another type.
	/// </summary>
	ReplacFurnitureReaction replaceHairReaction;
	ReplacFurnitureReaction replaceFaceReaction;
	ReplacFurnitureReaction replaceBodyReaction;
	ReplacFurnitureReaction replaceTieReaction;
	ReplacFurnitureReaction replaceFeetReaction;

	public List<GameObject> SelectState;
	public List<GameObject> BuyState;
	public List<UILabel> BuyPrice;

	/// <summary>
	/// This index into DressSet is shared by the preview, the selection markers and the save step.
	/// </summary>
	int CurrentIndex = 0;

	void Start () {
		CoinLabel.text = PlayerPrefsKey.GetGameCoins ().ToString ();
		// The loop runs over BuyPrice, so DressSet must have at least as many entries.
		for (int i = 0; i < BuyPrice.Count; i++) {
			BuyPrice [i].text = DressSet [i].Price.ToString ();
		}
		replaceHairReaction = HairReaction.reactions[0] as ReplacFurnitureReaction;
		replaceFaceReaction = FaceReaction.reactions[0] as ReplacFurnitureReaction;
		replaceBodyReaction = BodyReaction.reactions[0] as ReplacFurnitureReaction;
		replaceTieReaction = TieReaction.reactions[0] as ReplacFurnitureReaction;
		replaceFeetReaction = FeetReaction.reactions[0] as ReplacFurnitureReaction;
	}

	/// <summary>
	/// InitPlayerDress must run first, because InitDressState and SetPlayerDress both read the
	/// CurrentIndex it sets.
	/// </summary>
	public void ShowSelect()
	{
		if (!Panel_Select.activeSelf) {
			Panel_Select.SetActive (true);
			BackButton.SetActive (true);
		}
		Panel_Dress.SetActive (false);
		Panel_FurnitureInfo.SetActive (false);
		InitPlayerDress ();
		InitDressState ();
		SetPlayerDress ();
	}

	void InitPlayerDress()
	{
		// If no entry matches the saved key, CurrentIndex keeps its previous value, which is 0 on
		// first use.
		string currentdress = PlayerPrefs.GetString ("ClownFullDress", "ClownSave_1");
		for (int i = 0; i < DressSet.Count; i++) {
			if (DressSet [i].ItemSaveName.CompareTo (currentdress) == 0) {
				CurrentIndex = i;
				break;
			}
		}
	}
	
	/// <summary>
	/// With SetData false the clown is only dressed for preview. With true, ownership, selection
	/// flags and slot paths are also written.
	/// </summary>
	void SetPlayerDress(bool SetData = false)
	{		
		Material[] materials = ClownRender.materials;
		// These slots match ClownDressControl: 0 is face, 1 is body, 3 is feet.
		materials [0] = Resources.Load (DressSet [CurrentIndex].FacePath, typeof(Material)) as Material;
		materials [1] = Resources.Load (DressSet [CurrentIndex].BodyPath, typeof(Material)) as Material;
		materials [3] = Resources.Load (DressSet [CurrentIndex].FeetPath, typeof(Material)) as Material;
		ClownRender.materials = materials;
		
		NGUITools.DestroyChildren (TieParent);
		GameObject handle = Instantiate (Resources.Load(DressSet [CurrentIndex].TiePath,typeof(GameObject))) as GameObject;
		handle.SetActive(true);
		handle.transform.parent = TieParent;
		handle.transform.localPosition = Vector3.zero;
		handle.transform.localScale = Vector3.one;
		handle.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		NGUITools.DestroyChildren (HairParent);
		GameObject handle1 = Instantiate (Resources.Load(DressSet [CurrentIndex].HairPath,typeof(GameObject))) as GameObject;
		handle1.SetActive(true);
		handle1.transform.parent = HairParent;
		handle1.transform.localPosition = Vector3.zero;
		handle1.transform.localScale = Vector3.one;
		handle1.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		// Writing the "ClownFullDress" key makes InitPlayerDress pick this outfit the next time
		// the panel opens.
		if (SetData) {
			PlayerPrefs.SetString ("ClownFullDress", DressSet [CurrentIndex].ItemSaveName);
			
			PlayerPrefs.SetInt (DressSet [CurrentIndex].HairSaveName + "IsBuy", 1);
			// Each slot loop sets IsSelect to 1 for the item whose save name matches and to 0 for
			// every other item. For example, with items H1, H2, H3 and a hair name of H2, H2 gets
			// 1 and H1 and H3 get 0. If the name is absent, all get 0 and PlayerHair keeps its old
			// path.
			for (int i = 0; i < replaceHairReaction.furnituredatas.Length; i++) {
				if (replaceHairReaction.furnituredatas [i].furniture_save_name.CompareTo (DressSet [CurrentIndex].HairSaveName) == 0) {
					PlayerPrefs.SetInt (DressSet [CurrentIndex].HairSaveName + "IsSelect", 1);
					PlayerPrefs.SetString ("PlayerHair", DressSet [CurrentIndex].HairPath);
				} else {
					PlayerPrefs.SetInt (replaceHairReaction.furnituredatas [i].furniture_save_name + "IsSelect", 0);
				}
			}
			
			PlayerPrefs.SetInt (DressSet [CurrentIndex].FaceSaveName + "IsBuy", 1);
			for (int i = 0; i < replaceFaceReaction.furnituredatas.Length; i++) {
				if (replaceFaceReaction.furnituredatas [i].furniture_save_name.CompareTo (DressSet [CurrentIndex].FaceSaveName) == 0) {
					PlayerPrefs.SetInt (DressSet [CurrentIndex].FaceSaveName + "IsSelect", 1);
					PlayerPrefs.SetString ("PlayerFace", DressSet [CurrentIndex].FacePath);
				} else {
					PlayerPrefs.SetInt (replaceFaceReaction.furnituredatas [i].furniture_save_name + "IsSelect", 0);
				}
			}
			
			PlayerPrefs.SetInt (DressSet [CurrentIndex].BodySaveName + "IsBuy", 1);
			for (int i = 0; i < replaceBodyReaction.furnituredatas.Length; i++) {
				if (replaceBodyReaction.furnituredatas [i].furniture_save_name.CompareTo (DressSet [CurrentIndex].BodySaveName) == 0) {
					PlayerPrefs.SetInt (DressSet [CurrentIndex].BodySaveName + "IsSelect", 1);
					PlayerPrefs.SetString ("PlayerSkin", DressSet [CurrentIndex].BodyPath);
				} else {
					PlayerPrefs.SetInt (replaceBodyReaction.furnituredatas [i].furniture_save_name + "IsSelect", 0);
				}
			}
			
			PlayerPrefs.SetInt (DressSet [CurrentIndex].TieSaveName + "IsBuy", 1);
			for (int i = 0; i < replaceTieReaction.furnituredatas.Length; i++) {
				if (replaceTieReaction.furnituredatas [i].furniture_save_name.CompareTo (DressSet [CurrentIndex].TieSaveName) == 0) {
					PlayerPrefs.SetInt (DressSet [CurrentIndex].TieSaveName + "IsSelect", 1);
					PlayerPrefs.SetString ("PlayerTie", DressSet [CurrentIndex].TiePath);
				} else {
					PlayerPrefs.SetInt (replaceTieReaction.furnituredatas [i].furniture_save_name + "IsSelect", 0);
				}
			}
			
			PlayerPrefs.SetInt (DressSet [CurrentIndex].FeetSaveName + "IsBuy", 1);
			for (int i = 0; i < replaceFeetReaction.furnituredatas.Length; i++) {
				if (replaceFeetReaction.furnituredatas [i].furniture_save_name.CompareTo (DressSet [CurrentIndex].FeetSaveName) == 0) {
					PlayerPrefs.SetInt (DressSet [CurrentIndex].FeetSaveName + "IsSelect", 1);
					PlayerPrefs.SetString ("PlayerFeet", DressSet [CurrentIndex].FeetPath);
				} else {
					PlayerPrefs.SetInt (replaceFeetReaction.furnituredatas [i].furniture_save_name + "IsSelect", 0);
				}
			}
		}
	}

	/// <summary>
	/// The index arrives as a UI string, and int.Parse throws if it is not numeric. Owned outfits
	/// are applied at once. Otherwise the price is checked against the coins, and since the test is
	/// `&lt;=`, an exact balance can buy. For example, a price of 50 with 80 coins leaves 30 and
	/// marks the set bought.
	/// </summary>
	public void ClickButton(string index)
	{
		int indexTemp = int.Parse (index);
		if (HaveBuy (indexTemp)) {
			CurrentIndex = indexTemp;
			SetPlayerDress (true);
			InitDressState();
			PlaySound(ClickClip);
		}else{
			int price = DressSet[indexTemp].Price;
			if (price <= PlayerPrefsKey.GetGameCoins()) {
				PlaySound(BuyClip);
				// The deduction passes the negated price.
				PlayerPrefsKey.AddGameCoins (-price);
				PlayerPrefs.SetInt("HaveBuy"+DressSet[indexTemp].ItemSaveName,1);
				CoinLabel.text = PlayerPrefsKey.GetGameCoins ().ToString ();
				CurrentIndex = indexTemp;
				SetPlayerDress(true);
				InitDressState();
			} else {
				PlaySound(ClickClip);
				Panel_NoCoin.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Only the CurrentIndex marker is shown. A buy badge is shown for each priced, unbought set,
	/// and its price label is refreshed only when the badge turns on.
	/// </summary>
	void InitDressState ()
	{
		for (int i = 0; i < SelectState.Count; i++) {
			if(CurrentIndex == i)
			{
				SelectState[i].SetActive(true);
			}
			else
			{
				if(SelectState[i].activeSelf)
					SelectState[i].SetActive(false);
			}
		}
		for (int i = 0; i < BuyState.Count; i++) {
			// Indexing DressSet by the BuyState index requires DressSet to be at least as long as
			// BuyState.
			if(DressSet [i].Price == 0 || PlayerPrefs.GetInt("HaveBuy"+DressSet[i].ItemSaveName,0) == 1)
			{
				if(BuyState[i].activeSelf)
					BuyState[i].SetActive(false);
			}
			else
			{
				if(!BuyState[i].activeSelf)
				{
					BuyState[i].SetActive(true);
					BuyPrice[i].text = DressSet [i].Price.ToString ();
				}
			}
		}
	}

	/// <summary>
	/// A set counts as owned when its HaveBuy key is 1 or its price is 0. For example, a key of 0
	/// with a price of 5 gives false, while a price of 0 gives true with no key saved.
	/// </summary>
	bool HaveBuy(int saveIndex)
	{
		string keyName = DressSet [saveIndex].ItemSaveName;
		int price = DressSet [saveIndex].Price;
		if (PlayerPrefs.GetInt ("HaveBuy" + keyName, 0) == 0 && price != 0) {
			return false;
		}
		return true;
	}

	public void ClickHideSelect()
	{
		PlaySound (ClickClip);
		Panel_Select.SetActive (false);
		BackButton.SetActive (false);
		Panel_Dress.SetActive (true);
	}

	/// <summary>
	/// All sounds share one AudioSource, so a new clip cuts off the one playing.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		AudioSet.clip = clip;
		AudioSet.Play ();
	}
}
