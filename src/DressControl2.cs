/*
 * Lets the player pick a skin from DressSet. On start it shows the coin total and prices, restores
 * the saved skin, applies its material and refreshes the per-item markers. ClickButton either
 * equips an owned or free item or buys it with coins, saves the choice to PlayerPrefs and repeats
 * the apply and refresh steps. Ownership and the chosen skin live only in PlayerPrefs.
 * CurrentIndex is the state every step reads, so it must be set before materials or markers are
 * updated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DressControl2 : MonoBehaviour {
    public List<MouseDressMaterials> DressSet;
    public SkinnedMeshRenderer PlayerRender;
    /// <summary>
    /// -1 replaces the renderer's whole material; any other value replaces only that slot in its
    /// materials array.
    /// </summary>
    public int SkinRenderIndex = -1;
    public SkinnedMeshRenderer[] OtherRender = new SkinnedMeshRenderer[0];
    public MeshRenderer[] EyeRender = new MeshRenderer[0];

    public string PlayerName = "PlayerName";
    public string DefaultMaterialName = "Skin";
    /// <summary>
    /// Index into DressSet of the worn skin; it stays at its earlier value, 0 on a fresh component,
    /// if no saved name matches.
    /// </summary>
    private int CurrentIndex;

    public GameObject Panel_Select;
    public GameObject Panel_NoCoin;
    public bool AutoShowPanel = true;

    public Transform ButtonParent;
    /// <summary>
    /// SelectState, BuyState and BuyPrice are matched to DressSet by index, so DressSet needs at
    /// least as many entries as each of them.
    /// </summary>
    public List<GameObject> SelectState = new List<GameObject>();
    public List<GameObject> BuyState= new List<GameObject>();
    public List<UILabel> BuyPrice = new List<UILabel>();

    public UILabel CoinLabel;
    public AudioSource AudioSet;
    public AudioClip ClickClip;
    public AudioClip BuyClip;

    void Start()
    {
        CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();

        for (int i = 0; i < BuyPrice.Count;i++ )
        {
            BuyPrice[i].text = DressSet[i].Price.ToString();
        }

        SelectPlayer();
    }

    void SelectPlayer()
    {
        if (!Panel_Select.activeSelf && AutoShowPanel)
        {
            Panel_Select.SetActive(true);
        }

        // GetIndex must run first because the dress and the markers both read CurrentIndex;
        // SetData stays false since the choice was just loaded from PlayerPrefs.
        GetIndex();
        SetPlayerDress();
        InitDressState();
    }

    void InitDressState()
    {
        for (int i = 0; i < SelectState.Count;i++)
        {
            if (CurrentIndex == i)
            {
                SelectState[i].SetActive(true);
            }
            else
            {
                if (SelectState[i].activeSelf)
                {
                    SelectState[i].SetActive(false);
                }
            }
        }

        for (int i = 0; i < BuyState.Count; i++)
        {
            // Same ownership rule as HaveBuy: a free item or a bought one hides its lock marker.
            if (DressSet[i].Price == 0 || PlayerPrefs.GetInt("HaveBuy" + DressSet[i].SaveName, 0) == 1)
            {
                if (BuyState[i].activeSelf)
                {
                    BuyState[i].SetActive(false);
                }
            }
            else
            {
                if (!BuyState[i].activeSelf)
                {
                    BuyState[i].SetActive(true);
                }
               
            }
        }
    }

    void SetPlayerDress(bool SetData = false)
    {
        if (SkinRenderIndex != -1)
        {
            // Unity's materials getter returns a copy of the array, so the slot is changed in the
            // copy and the array is assigned back.
            Material[] mats = PlayerRender.materials;
            mats[SkinRenderIndex] = Resources.Load(DressSet[CurrentIndex].MaterialPath, typeof(Material)) as Material;
            PlayerRender.materials = mats;
        }
        else
        {
            PlayerRender.material = Resources.Load(DressSet[CurrentIndex].MaterialPath, typeof(Material)) as Material;
        }

        for (int i = 0; i < OtherRender.Length;i++)
        {
            OtherRender[i].material = Resources.Load(DressSet[CurrentIndex].MaterialPath, typeof(Material)) as Material;
        }

        for(int i=0;i<EyeRender.Length;i++)
        {
            // Eye materials are numbered from 1: index 0 loads Eye/Eye_1.
            EyeRender[i].material = Resources.Load("Eye/Eye_" + (CurrentIndex + 1).ToString(), typeof(Material)) as Material;
        }

        if (SetData)
        {
            // With PlayerName set to PlayerName this writes the keys PlayerName, PlayerNamePath
            // and PlayerNameType; GetIndex reads back only the first.
            PlayerPrefs.SetString(PlayerName, DressSet[CurrentIndex].SaveName);
            PlayerPrefs.SetString(PlayerName + "Path", DressSet[CurrentIndex].MaterialPath);
            PlayerPrefs.SetInt(PlayerName + "Type", CurrentIndex);
        }
    }

    int GetIndex()
    {
        string Current = PlayerPrefs.GetString(PlayerName, DefaultMaterialName);

        for (int i = 0; i < DressSet.Count; i++)
        {
            // The first entry with a matching SaveName wins.
            if (DressSet[i].SaveName.CompareTo(Current) == 0)
            {
                CurrentIndex = i;
                return i;
            }
        }

        return CurrentIndex;
    }

    public void ClickButton(string index)
    {
        // int.Parse throws FormatException on non-numeric input.
        int i = int.Parse(index);

        if (HaveBuy(i))
        {
            CurrentIndex = i;
            SetPlayerDress(true);
            InitDressState();

            PlaySound(ClickClip);
        }
        else
        {
            int Price = DressSet[i].Price;

            // A price equal to the balance is accepted: 300 coins buy a 300 item and leave 0.
            if (Price <= PlayerPrefsKey.GetGameCoins())
            {
                PlaySound(BuyClip);

                PlayerPrefsKey.AddGameCoins(-Price);
                // The flag is keyed by SaveName rather than index, so reordering DressSet keeps
                // ownership.
                PlayerPrefs.SetInt("HaveBuy" + DressSet[i].SaveName, 1); 
                CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();

                CurrentIndex = i;
                SetPlayerDress(true);
                InitDressState();

            }
            else
            {
                PlaySound(ClickClip);
                Panel_NoCoin.SetActive(true);
            }
        }
    }

    public bool HaveBuy(int saveIndex)
    {
        string SaveName = DressSet[saveIndex].SaveName;
        int Price = DressSet[saveIndex].Price;

        // Any nonzero flag counts as owned here, while InitDressState hides the lock only for a
        // flag of 1.
        if (PlayerPrefs.GetInt("HaveBuy" + SaveName, 0) == 0 && Price != 0)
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

    public void PlaySound(AudioClip clip)
    {
        // Assigning the clip and calling Play on the one source cuts off any sound still playing.
        AudioSet.clip = clip;
        AudioSet.Play();
    }
}
