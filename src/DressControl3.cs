/*
 * Runs a character-skin shop in which each type and each outfit slot has a coin price. Purchases
 * are recorded in PlayerPrefs, and the chosen type and outfit are saved and shown as a material
 * loaded from Resources. Start fills the price labels, then ChangeStates reads the saved choice
 * and applies the material and the button states. UI buttons call SelectPlayerType with a 0-based
 * type string and ClickButton with a 1-based outfit string. Each of these buys the item if it is
 * locked and the coins suffice, and otherwise opens Panel_NoCoin. ShowDress and HideDress switch
 * between the type panel and the current type's outfit list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DressControl3 : MonoBehaviour {
    public SkinnedMeshRenderer PlayerRender;
    public SkinnedMeshRenderer[] OtherRender;
    public GameObject[] Dresses;
    //对应角色解锁价格
    public int[] PlayerPrice;
    //对应衣服解锁价格
    public int[] DressPrice;

    public string PlayerName="PlayerName";
    public string SaveName = "SaveName";
    public bool AutoShowPanel = true;
    public int PlayerType;
    public int CurrentIndex;

    public GameObject Panel_Types;
    public GameObject Panel_Select;
    public GameObject Panel_NoCoin;

    public Transform PlayerTrans;
    public List<ButtonState> PlayerButtonState;

    public Transform[] DressTrans;
    public List<ButtonState> DressButtonState;

    public UILabel CoinLabel;
    public AudioSource AudioSet;
    public AudioClip ClickClip;
    public AudioClip BuyClip;
    void Start ()
    {
        CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
        for (int i = 0; i < PlayerButtonState.Count; i++)
        {
            // Buttons and PlayerPrice are matched by index, so PlayerPrice needs at least as many
            // entries as PlayerButtonState.
            PlayerButtonState[i].BuyPrice[0].text = PlayerPrice[i].ToString();
        }
        for (int i = 0; i < DressButtonState.Count; i++)
        {
            for (int j = 0; j < DressButtonState[i].SelectState.Count; j++)
            {
                // Prices are taken by outfit slot j, not by type, so every type's outfit list
                // shows the same DressPrice values.
                DressButtonState[i].BuyPrice[j].text = DressPrice[j].ToString();
            }
        }
        ChangeStates();
    }
    void ChangeStates()
    {
        // The select panel opens at start only when AutoShowPanel is set; a panel that is already
        // open is left as it is.
        if (!Panel_Select.activeSelf && AutoShowPanel)
        {
            Panel_Select.SetActive(true);
        }
        // GetIndex must run first, because SetPlayerDress and SetPlayerTypeState read PlayerType
        // and CurrentIndex; with nothing saved these are type 0 and outfit 1.
        GetIndex();
        SetPlayerDress();
        SetPlayerTypeState();
    }
    public void SelectPlayerType(string type)
    {
        int typeIndex = int.Parse(type);
        // A type is locked only when it has no HaveBuy flag and a nonzero price; free or owned
        // types go straight to SetPlayerRender. For example, "2" with PlayerPrice[2] = 50 and 80
        // coins leaves 30 coins, writes the flag and applies type 2.
        if (PlayerPrefs.GetInt("HaveBuy" + PlayerName + typeIndex, 0) == 0 && PlayerPrice[typeIndex] != 0)
        {
            if (PlayerPrice[typeIndex] <= PlayerPrefsKey.GetGameCoins())
            {
                PlaySound(BuyClip);
                PlayerPrefsKey.AddGameCoins(-PlayerPrice[typeIndex]);
                PlayerPrefs.SetInt("HaveBuy" + PlayerName + typeIndex, 1);
                CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
                SetPlayerRender(typeIndex);
            }
            else
            {
                PlaySound(ClickClip);
                // With too few coins nothing is spent or saved; only the no-coin panel opens.
                Panel_NoCoin.SetActive(true);
            }
        }
        else
        {
            SetPlayerRender(typeIndex);
        }
    }
    /// <summary>
    /// 设置人物皮肤
    /// </summary>
    /// <param name="typeSet"></param>
    void SetPlayerRender(int typeSet)
    {
        // Switching type always resets to outfit 1, and both the type and the outfit are saved.
        PlayerType = typeSet;
        // With SaveName "Skin" and PlayerType 2 the Resources path is "Skin_3_1", because asset
        // names count types from 1.
        string assetsPath = SaveName + "_" + (PlayerType + 1) + "_1";
        PlayerRender.material = Resources.Load(assetsPath, typeof(Material)) as Material;
        for (int i = 0; i < OtherRender.Length; i++)
        {
            OtherRender[i].material = Resources.Load(assetsPath, typeof(Material)) as Material;
        }
        CurrentIndex = 1;
        PlayerPrefs.SetInt(PlayerName, PlayerType);
        PlayerPrefs.SetInt(PlayerName + "DressIndex", CurrentIndex);
        // Only the type buttons are refreshed here; the outfit highlight picks up CurrentIndex = 1
        // the next time SelectDressType runs, for instance from ShowDress.
        SetPlayerTypeState();
    }
    /// <summary>
    /// 设置人物类型展示状态
    /// </summary>
    void SetPlayerTypeState()
    {
        for (int i = 0; i < PlayerButtonState.Count; i++)
        {
            if (PlayerType == i)
            {
                PlayerButtonState[i].SelectState[0].SetActive(true);
            }
            else
            {
                if (PlayerButtonState[i].SelectState[0].activeSelf)
                {
                    PlayerButtonState[i].SelectState[0].SetActive(false);
                }
            }
        }
        // Lock overlays are only switched off here, for free or bought types; this class never
        // turns them back on.
        for (int i = 0; i < PlayerButtonState.Count; i++)
        {
            if (PlayerPrice[i] == 0 || PlayerPrefs.GetInt("HaveBuy" + PlayerName + i, 0) == 1)
            {
                if (PlayerButtonState[i].BuyState[0].activeSelf)
                {
                    PlayerButtonState[i].BuyState[0].SetActive(false);
                }
            }
        }
    }
    public void ShowDress()
    {
        Panel_Types.SetActive(false);
        for (int i = 0; i < Dresses.Length; i++)
        {
            // Dresses is indexed by type, so only the current type's outfit list is shown.
            if (i == PlayerType)
            {
                Dresses[i].SetActive(true);
            }
            else
            {
                if (Dresses[i].activeSelf)
                {
                    Dresses[i].SetActive(false);
                }
            }
        }
        SelectDressType();
    }
    public void HideDress()
    {
        Panel_Types.SetActive(true);
        for (int i = 0; i < Dresses.Length; i++)
        {
            if (Dresses[i].activeSelf)
            {
                Dresses[i].SetActive(false);
            }
        }
    }
    public void SelectDressType()
    {
        // Outfit buttons count from 0 while CurrentIndex counts from 1, hence CurrentIndex - 1;
        // with CurrentIndex 3 the third button is highlighted.
        for (int i = 0; i < DressButtonState[PlayerType].SelectState.Count; i++)
        {
            if (CurrentIndex - 1 == i)
            {
                DressButtonState[PlayerType].SelectState[i].SetActive(true);
            }
            else
            {
                if (DressButtonState[PlayerType].SelectState[i].activeSelf)
                {
                    DressButtonState[PlayerType].SelectState[i].SetActive(false);
                }
            }
        }
        for (int i = 0; i < DressButtonState[PlayerType].BuyState.Count; i++)
        {
            // The purchase key contains no type, so an outfit slot bought once counts as bought
            // under every type.
            if (DressPrice[i] == 0 || PlayerPrefs.GetInt("HaveBuy" + PlayerName + "Dress_" + i, 0) == 1)
            {
                if (DressButtonState[PlayerType].BuyState[i].activeSelf)
                {
                    DressButtonState[PlayerType].BuyState[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// ChangeStates passes false because the values were just read from PlayerPrefs; ClickButton
    /// passes true to save the new choice.
    /// </summary>
    void SetPlayerDress(bool SetData=false)
    {
        string assetsPath = SaveName + "_" + (PlayerType + 1) + "_" + CurrentIndex;
        PlayerRender.material = Resources.Load(assetsPath, typeof(Material)) as Material;
        for (int i = 0; i < OtherRender.Length; i++)
        {
            OtherRender[i].material = Resources.Load(assetsPath, typeof(Material)) as Material;
        }
        if (SetData)
        {
            PlayerPrefs.SetInt(PlayerName, PlayerType);
            PlayerPrefs.SetInt(PlayerName + "DressIndex", CurrentIndex);
        }
    }
    void GetIndex()
    {
        PlayerType = PlayerPrefs.GetInt(PlayerName, 0);
        CurrentIndex = PlayerPrefs.GetInt(PlayerName + "DressIndex", 1);
    }
    public void ClickButton(string index)
    {
        // selectIndex - 1 picks the price and the purchase key: "3" checks DressPrice[2] and the
        // Dress_2 flag, and on success sets CurrentIndex to 3.
        int selectIndex = int.Parse(index);
        if (HaveBuy(selectIndex - 1))
        {
            CurrentIndex = selectIndex;
            SetPlayerDress(true);
            SelectDressType();
            PlaySound(ClickClip);
        }
        else
        {
            int price = DressPrice[selectIndex - 1];
            if (price <= PlayerPrefsKey.GetGameCoins())
            {
                PlaySound(BuyClip);
                PlayerPrefsKey.AddGameCoins(-price);
                PlayerPrefs.SetInt("HaveBuy" + PlayerName + "Dress_" + (selectIndex - 1), 1);
                CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
                CurrentIndex = selectIndex;
                SetPlayerDress(true);
                SelectDressType();
            }
            else
            {
                PlaySound(ClickClip);
                Panel_NoCoin.SetActive(true);
            }
        }
    }
    bool HaveBuy(int saveIndex)
    {
        // A slot with price 0 counts as owned even without a saved flag.
        if (PlayerPrefs.GetInt("HaveBuy" + PlayerName + "Dress_" + saveIndex, 0) == 0 && DressPrice[saveIndex] != 0)
        {
            return false;
        }
        return true;
    }
    public void ClickHideSelect()
    {
        PlaySound(ClickClip);
        Panel_Select.SetActive(false);
    }
    void PlaySound(AudioClip clip)
    {
        // All sounds share one AudioSource, so a new clip cuts off whatever was playing.
        AudioSet.clip = clip;
        AudioSet.Play();
    }
}
