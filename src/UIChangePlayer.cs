/*
 * Switches between the animal characters. The chosen animal, its panel and its toggle are shown,
 * and all others are hidden. The choice is stored in "CurrentPlayer", which also picks the
 * DressControl3 whose dress view is opened or closed. Each switch restores the saved head styles
 * for index 0 (lion) and index 2 (elephant).
 */
using UnityEngine;

public class UIChangePlayer : MonoBehaviour {

	public GameObject[] Players;
	public GameObject[] SelectPanels;
	public GameObject[] SelectToggles;
	public GameObject ButtonBack;
	public GameObject SelectButtons;

	//Lion
	public GameObject LionHair;

	//Elephant
	public GameObject[] ElephantHair;

	public DressControl3[] DressControl;

    public int TestIndex = -1;

	void Start () {
		int PlayerIndex = PlayerPrefs.GetInt ("CurrentPlayer", 0);
        if (TestIndex >= 0) {
            PlayerIndex = TestIndex;
        }
		SelectPlayer (PlayerIndex.ToString ());
	}

	public void SelectPlayer(string indexSet)
	{
		int IndexTemp = int.Parse(indexSet);
		// Reselecting the active animal returns here, so hair restore and the save are skipped.
		if (Players [IndexTemp].activeSelf)
			return;
		//Player
		for(int j=0;j<Players.Length;j++)
		{
			if(j == IndexTemp)
			{
				Players[IndexTemp].SetActive(true);
				SelectPanels[IndexTemp].SetActive(true);
				SelectToggles[IndexTemp].SetActive(true);
			}
			else
			{
				if(Players[j].activeSelf)
					Players[j].SetActive(false);
				if(SelectPanels[j].activeSelf)
					SelectPanels[j].SetActive(false);
				if(SelectToggles[j].activeSelf)
					SelectToggles[j].SetActive(false);
			}

			// The restore runs on these loop passes whichever animal is selected, so both rigs are
			// set on every switch.
			if(j == 0)
			{
				//初始化狮子毛发状态
				int HairStateTemp = PlayerPrefs.GetInt("LionHairState",0);
				SetLionHair(HairStateTemp.ToString());
			}
			else if(j == 2)
			{
				//初始化大象毛发状态
				int HairStateTemp = PlayerPrefs.GetInt("ElephantHairState",8);
				SetElephantHair(HairStateTemp.ToString());
			}
		}
		PlayerPrefs.SetInt ("CurrentPlayer", IndexTemp);
	}

	//狮子切换头顶造型
	public void SetLionHair(string HairTypeSet)
	{
		int LionHairType = int.Parse (HairTypeSet);
		// Type 0 shows the lion's head item, and any other value hides it.
		if (LionHairType == 0)
			LionHair.SetActive (true);
		else
			LionHair.SetActive (false);
		PlayerPrefs.SetInt ("LionHairState", LionHairType);
	}

	//大象切换头顶造型
	public void SetElephantHair(string HairTypeSet)
	{
		int ElephantHairType = int.Parse (HairTypeSet);
		for(int i=0;i<ElephantHair.Length;i++)
		{
			if(i == ElephantHairType)
				ElephantHair[ElephantHairType].SetActive(true);
			else if(ElephantHair[i].activeSelf)
				ElephantHair[i].SetActive(false);
		}
		PlayerPrefs.SetInt ("ElephantHairState", ElephantHairType);
	}

	public void SelectDress()
	{
		int PlayerIndex = PlayerPrefs.GetInt ("CurrentPlayer", 0);
		// DressControl is indexed by the same player index, so it must line up with Players.
		DressControl [PlayerIndex].ShowDress ();
		ButtonBack.SetActive (true);
		SelectButtons.SetActive (false);
	}

	public void HideDress()
	{
		int PlayerIndex = PlayerPrefs.GetInt ("CurrentPlayer", 0);
		DressControl [PlayerIndex].HideDress ();
		ButtonBack.SetActive (false);
		SelectButtons.SetActive (true);
	}
}
