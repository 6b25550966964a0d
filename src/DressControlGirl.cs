/*
 * Runs the girl's outfit choice. Each suit index selects a set of materials loaded from Resources
 * and applied to eight renderers, and in the store scene it also lets the player buy suits with
 * coins. The chosen index is kept in PlayerPrefs under "CurrentGirlIndex", and each purchase under
 * "HaveBuyGirlSuit" plus the index, so in other scenes Start only needs to reapply the saved suit.
 * Store buttons call ClickButton, which either equips an owned or free suit or charges its price.
 * SetPlayerDress then applies the materials, and InitDressState refreshes the highlight and price
 * markers.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GirlDressSuit
{
    public int Price;
    /// <summary>
    /// Base Resources paths, one per renderer in the order SetPlayerDress uses, so at least eight
    /// entries are needed; the suit number is appended to each path.
    /// </summary>
    public string[] MaterialPath;
    /// <summary>
    /// Indexed by suit index, so it needs one entry per suit; true shows the scarf renderer for
    /// that suit.
    /// </summary>
    public bool[] showScarf;
}

public class DressControlGirl : MonoBehaviour
{
    public bool InStoreScene = true;
    public GirlDressSuit DressSet;
    /// <summary>
    /// Per-suit price, indexed like the buttons; a price of 0 counts as already owned, and the
    /// array must be at least as long as BuyPrice and BuyState.
    /// </summary>
    public int[] Price;

    //动态材质球
    public SkinnedMeshRenderer EarRing;
    public SkinnedMeshRenderer Eyes;
    public SkinnedMeshRenderer Hair1;
    public SkinnedMeshRenderer Hair2;
    public SkinnedMeshRenderer Pants;
    public SkinnedMeshRenderer Shoes;
    public SkinnedMeshRenderer Top;
    public SkinnedMeshRenderer scarfObj;

    //用来保存位置
    private int CurrentIndex = 0;
    //当前穿戴的样式
    public GameObject Panel_Select;
    //金币不足提示
    public GameObject Panel_NoCoin;
    //按钮父组件
    public Transform ButtonParent;
    //待选中的物体
    public List<GameObject> SelectState;
    //购买状态
    public List<GameObject> BuyState;
    //购买价格
    public List<UILabel> BuyPrice;
    public UILabel CoinLabel;

    public AudioSource AudioSet;
    public AudioClip ClickClip;
    public AudioClip BuyClip;

    void Start()
    {
        if (CoinLabel != null)
        {
            CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();
        }
        if (InStoreScene)
        {
            // Each label shows the price at the same index, so Price needs at least BuyPrice.Count
            // entries.
            for (int i = 0; i < BuyPrice.Count; i++)
            {
                BuyPrice[i].text = Price[i].ToString();
            }
            SelectPlayer();
        }
        else
        {
            // Outside the store only the saved suit is applied, and the selection UI is left
            // alone.
            GetIndex();
            SetPlayerDress();
        }
    }

    private void SelectPlayer()
    {
        if (!Panel_Select.activeSelf)
        {
            Panel_Select.SetActive(true);
        }
        GetIndex();
        SetPlayerDress();
        InitDressState();
    }

    private int GetIndex()
    {
        CurrentIndex = PlayerPrefs.GetInt("CurrentGirlIndex", 0);
        return CurrentIndex;
    }

    //点击制定按钮触发的逻辑
    public void ClickButton(string index)
    {
        // The button passes its suit index as text; a non-numeric value makes int.Parse throw.
        int IntIndex = int.Parse(index);
        //是否已经购买
        if (HaveBuy(IntIndex))
        {
            CurrentIndex = IntIndex;
            SetPlayerDress(true);
            InitDressState();
            PlaySound(ClickClip);
        }
        else
        {
            int price = Price[IntIndex];
            // Buying is allowed when coins exactly equal the price, e.g. 100 coins buys a suit
            // priced 100.
            if (price <= PlayerPrefsKey.GetGameCoins())
            {
                PlaySound(BuyClip);
                //金币够用
                PlayerPrefsKey.AddGameCoins(-price);
                // The ownership flag is written after the coins are taken, so later HaveBuy calls
                // see this suit as owned.
                PlayerPrefs.SetInt("HaveBuyGirlSuit" + IntIndex, 1);
                CoinLabel.text = PlayerPrefsKey.GetGameCoins().ToString();

                CurrentIndex = IntIndex;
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

    private void SetPlayerDress(bool SetData = false)
    {
        // Index 0 loads the path plus "1", so resource names are numbered from 1 while suits are
        // numbered from 0.
        EarRing.material = (Material)Resources.Load(DressSet.MaterialPath[0] + (CurrentIndex + 1), typeof(Material));
        Eyes.material = (Material)Resources.Load(DressSet.MaterialPath[1] + (CurrentIndex + 1), typeof(Material));
        Hair1.material = (Material)Resources.Load(DressSet.MaterialPath[2] + (CurrentIndex + 1), typeof(Material));
        Hair2.material = (Material)Resources.Load(DressSet.MaterialPath[3] + (CurrentIndex + 1), typeof(Material));
        Pants.material = (Material)Resources.Load(DressSet.MaterialPath[4] + (CurrentIndex + 1), typeof(Material));
        Shoes.material = (Material)Resources.Load(DressSet.MaterialPath[5] + (CurrentIndex + 1), typeof(Material));
        Top.material = (Material)Resources.Load(DressSet.MaterialPath[6] + (CurrentIndex + 1), typeof(Material));

        scarfObj.material = (Material)Resources.Load(DressSet.MaterialPath[7] + (CurrentIndex + 1), typeof(Material));
        scarfObj.gameObject.SetActive(DressSet.showScarf[CurrentIndex]);
        // Only player clicks pass true, so reapplying the saved suit in Start never rewrites it.
        if (SetData)
            PlayerPrefs.SetInt("CurrentGirlIndex", CurrentIndex);
    }

    private void InitDressState()
    {
        for (int Index = 0; Index < SelectState.Count; Index++)
        {
            //初始化状态
            if (CurrentIndex == Index)
            {
                //准备选中的组件
                SelectState[Index].SetActive(true);
            }
            else
            {
                if (SelectState[Index].activeSelf)
                {
                    SelectState[Index].SetActive(false);
                }
            }
        }

        for (int Saveindex = 0; Saveindex < BuyState.Count; Saveindex++)
        {
            //如果已经购买，没购买去判断有没有价格
            //如果没有价格，则不需要显示了
            if (Price[Saveindex] == 0 || PlayerPrefs.GetInt("HaveBuyGirlSuit" + Saveindex, 0) == 1)
            {
                if (BuyState[Saveindex].activeSelf)
                {
                    BuyState[Saveindex].SetActive(false);
                }
            }
            else
            {
                if (!BuyState[Saveindex].activeSelf)
                {
                    BuyState[Saveindex].SetActive(true);
                }
            }
        }
    }

    private bool HaveBuy(int saveIndex)
    {
        //看看有没有购买,True 代表已经购买
        int buyPrice = Price[saveIndex];
        // Owned means either bought before or priced at 0; e.g. a suit priced 50 with no saved
        // flag returns false.
        if (PlayerPrefs.GetInt("HaveBuyGirlSuit" + saveIndex, 0) == 0 && buyPrice != 0)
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

    //播放音乐的逻辑
    private void PlaySound(AudioClip clip)
    {
        AudioSet.clip = clip;
        AudioSet.Play();
    }
}
