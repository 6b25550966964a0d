/*
 * Shows and saves outfit choices on a character through PlayerPrefs. For each slot, SavePath plus
 * the slot name holds the worn flat variant index, or -1 for none. That key plus a variant index
 * holds the variant's state: 0 means not yet bought, and any other value lets it be confirmed.
 * Awake seeds these keys and Begin applies the saved outfit, while Init and the button methods
 * preview, save or buy variants of the slot picked in UIDressGirl.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Swapper : MonoBehaviour
{
    public ClothSystem[] Cloths;

    private int CurrentClothesType;
    /// <summary>
    /// Flat variant index being previewed, counted across all of the slot's items' clothInfos in
    /// order.
    /// </summary>
    private int CurrentIndex;

    public UILabel ShowLabel;
    public GameObject ConfirmButton;
    public GameObject BuyButton;
    public UILabel CoinLabel;

    public string SavePath;
    public UIDressGirl SelectSet;

    public Animator PlayerAni;
    public AudioClip JumpSound;

    void Awake()
    {
        // Runs once per install: after seeding, FirstLoadGirl is set to 1 so later launches keep
        // the saved choices.
        if(PlayerPrefs.GetInt("FirstLoadGirl", 0) == 0)
        {
            for (int i = 0; i < Cloths.Length; i++)
            {
                //Save current Index
                if (Cloths[i].defaultShow)
                {
                    PlayerPrefs.SetInt(SavePath + Cloths[i].name, 0);
                    // A default slot starts worn at variant 0, and that variant is marked owned
                    // with state 1.
                    PlayerPrefs.SetInt(SavePath + Cloths[i].name + 0 , 1);
                }
                else
                {
                    PlayerPrefs.SetInt(SavePath + Cloths[i].name, -1);
                    // Other slots start unworn. Their first variant gets -1 when free and 0,
                    // meaning buyable, when it has a price; UpdateUIState treats -1 like 1, so the
                    // confirm button shows.
                    if (GetClothInfo(Cloths[i].clothItems, 0).price == 0)
                    {
                        PlayerPrefs.SetInt(SavePath + Cloths[i].name + 0, -1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(SavePath + Cloths[i].name + 0, 0);
                    }
                }
            }
            PlayerPrefs.SetInt("FirstLoadGirl", 1);
        }
        Begin();
    }

    public void Jump()
    {
        
    }

    public void Begin()
    {
        for (int i = 0; i < Cloths.Length; i++)
        {
            int ID = PlayerPrefs.GetInt(SavePath + Cloths[i].name, 0);
            // An unworn slot has all its item objects hidden, and the slots in its hideCloth list
            // are shown at their saved index, with -1 falling back to 0.
            if (ID == -1)
            {
                foreach (var item in Cloths[i].clothItems)
                {
                    if (item.obj != null)
                    {
                        item.obj.SetActive(false);
                    }
                }
                if (Cloths[i].hideCloth.Length > 0)
                {
                    foreach (var item in Cloths[i].hideCloth)
                    {
                        int c = PlayerPrefs.GetInt(SavePath + Cloths[item].name, 0);
                        SetClothesVisible(item, c >= 0 ? c : 0);
                    }
                }
            }
            else
            {
                SetClothesVisible(i, ID);
            }
        }
        CurrentIndex = 0;
    }

    private void SetClothesVisible(int type, int index)
    {
        ChangeItem(Cloths[type].clothItems, index);
    }

    /// <summary>
    /// Hides every item object, then walks the variants with one running count. The variant whose
    /// count equals index has its item shown and its material placed at materialsId. For example,
    /// items holding 2 and 3 variants with index 3 give item 1, variant 1. An index past the total
    /// leaves everything hidden.
    /// </summary>
    private void ChangeItem(ClothItem[] items, int index)
    {
        int count = 0;
        bool canShow = false;
        for (int i = 0; i < items.Length; i++)
        {
            if(items[i].obj != null)
            {
                items[i].obj.SetActive(false);
            }
            // After the match, canShow stops further counting, but the outer loop keeps running so
            // the objects of later items still get hidden.
            if (!canShow)
            {
                for (int j = 0; j < items[i].clothInfos.Length; j++)
                {
                    if (count == index)
                    {
                        if (items[i].obj != null)
                        {

                            items[i].obj.SetActive(true);
                            Renderer renderer = items[i].renderer;
                            // Unity's Renderer.materials returns a copy of the array, so the
                            // edited copy must be assigned back for the change to show.
                            var materials = renderer.materials;
                            materials[items[i].materialsId] = items[i].clothInfos[j].material;
                            renderer.materials = materials;
                        }
                        // The extra objects in objs get the same material at the same materialsId,
                        // whether or not obj is set.
                        if(items[i].objs.Length > 0)
                        {
                            for (int k = 0; k < items[i].objs.Length; k++)
                            {
                                Renderer renderer2 = items[i].objs[k].GetComponent<Renderer>();
                                var materials2 = renderer2.materials;
                                materials2[items[i].materialsId] = items[i].clothInfos[j].material;
                                renderer2.materials = materials2;
                            }
                        }
                        canShow = true;
                        break;
                    }
                    count++;
                }
            }
        }
    }

    public void Init(int ClothesType)
    {
        CurrentClothesType = ClothesType;
        // A missing key also reads as -1, so a slot that was never saved opens as unworn, with
        // variant 0 previewed and ChangeSliderStatus(false).
        CurrentIndex = PlayerPrefs.GetInt(SavePath + Cloths[CurrentClothesType].name, -1);
        if(CurrentIndex == -1)
        {
            CurrentIndex = 0;
            SelectSet.ChangeSliderStatus(false);
        }
        else
        {
            SelectSet.ChangeSliderStatus(true);
        }
        SetClothesVisible(CurrentClothesType, CurrentIndex);
        UpdateRelatedCloth(CurrentClothesType);
        SetUIState();
    }

    /// <summary>
    /// Hides every item object of the slots in hideCloth, then shows each slot in showCloth at its
    /// saved index, using 0 when that slot is unworn. Only the visuals change; nothing is saved.
    /// </summary>
    void UpdateRelatedCloth(int _clothType)
    {
        if (Cloths[_clothType].hideCloth.Length > 0)
        {
            foreach (var item in Cloths[_clothType].hideCloth)
            {
                foreach (var item2 in Cloths[item].clothItems)
                {
                    item2.obj.SetActive(false);
                }
            }
        }

        if (Cloths[_clothType].showCloth.Length > 0)
        {
            foreach (var item in Cloths[_clothType].showCloth)
            {
                int c = PlayerPrefs.GetInt(SavePath + Cloths[item].name, 0);
                SetClothesVisible(item, c != -1 ? c : 0);
            }
        }
    }

    void SetUIState()
    {
        var temp = GetClothInfo(Cloths[CurrentClothesType].clothItems, CurrentIndex);
        ShowLabel.text = temp.clothName;
        CoinLabel.text = temp.price.ToString();

        int state = PlayerPrefs.GetInt(SavePath + Cloths[CurrentClothesType].name + CurrentIndex.ToString(), 0);

        // A free variant still in state 0 is saved as owned, so it never shows the buy button.
        if(temp.price == 0 && state == 0)
        {
            PlayerPrefs.SetInt(SavePath + Cloths[CurrentClothesType].name + CurrentIndex.ToString(), 1);
            state = 1;
        }
        UpdateUIState(state);
    }

    /// <summary>
    /// Uses the same flat index as ChangeItem. An index past the total leaves itemIndex and infoIndex at 0,
    /// so the first variant is returned.
    /// </summary>
    private ClothInfo GetClothInfo(ClothItem[] items, int index)
    {
        int counter = 0;
        int itemIndex = 0;
        int infoIndex = 0;
        for (int i = 0; i < items.Length; i++)
        {
            for (int j = 0; j < items[i].clothInfos.Length; j++)
            {
                if (counter == index)
                {
                    itemIndex = i;
                    infoIndex = j;

                    // counter still advances before the inner break, so later items keep counting
                    // past index and cannot match again.
                    counter++;
                    break;
                }
                counter++;
            }
        }
        return items[itemIndex].clothInfos[infoIndex];
    }

    void UpdateUIState(int _state)
    {
        // State 0 shows only the buy button; any other state, including -1, shows only the confirm
        // button.
        if(_state == 0)
        {
            if (ConfirmButton.activeSelf)
            {
                ConfirmButton.SetActive(false);
            }
            if (!BuyButton.activeSelf)
            {
                BuyButton.SetActive(true);
            }
        }
        else
        {
            if (!ConfirmButton.activeSelf)
            {
                ConfirmButton.SetActive(true);
            }
            if (BuyButton.activeSelf)
            {
                BuyButton.SetActive(false);
            }
        }
    }

    #region 按钮控制

    public void ChangePrevious()
    {
        CurrentIndex--;
        if (CurrentIndex < 0)
        {
            // Wraps using allNum as the slot's variant count, so stepping back from 0 gives allNum
            // - 1.
            CurrentIndex = Cloths[CurrentClothesType].allNum - 1;
        }

        SetClothesVisible(CurrentClothesType, CurrentIndex);

        SetUIState();
    }

    public void ChangeNext()
    {
        CurrentIndex++;
        if (CurrentIndex >= Cloths[CurrentClothesType].allNum)
        {
            CurrentIndex = 0;
        }

        SetClothesVisible(CurrentClothesType, CurrentIndex);

        SetUIState();
    }

    public void ClickDefault()
    {
        // Only saved keys change: this slot and its showCloth slots become unworn, and hideCloth
        // slots that were unworn are set back to variant 0.
        PlayerPrefs.SetInt(SavePath + Cloths[CurrentClothesType].name, -1);
        if (Cloths[CurrentClothesType].showCloth.Length > 0)
        {
            foreach (var item in Cloths[CurrentClothesType].showCloth)
            {
                PlayerPrefs.SetInt(SavePath + Cloths[item].name, -1);
            }
        }
        if (Cloths[CurrentClothesType].hideCloth.Length > 0)
        {
            foreach (var item in Cloths[CurrentClothesType].hideCloth)
            {
                if(PlayerPrefs.GetInt(SavePath + Cloths[item].name , 0) == -1)
                {
                    PlayerPrefs.SetInt(SavePath + Cloths[item].name, 0);
                }
            }
        }
    }

    public void ClickConfirm()
    {
        // Mirrors ClickDefault: it saves the previewed index, sets unworn showCloth slots to
        // variant 0 and marks every hideCloth slot unworn.
        PlayerPrefs.SetInt(SavePath + Cloths[CurrentClothesType].name, CurrentIndex);
        if (Cloths[CurrentClothesType].showCloth.Length > 0)
        {
            foreach (var item in Cloths[CurrentClothesType].showCloth)
            {
                if (PlayerPrefs.GetInt(SavePath + Cloths[item].name, 0) == -1)
                {
                    PlayerPrefs.SetInt(SavePath + Cloths[item].name, 0);
                }
            }
        }
        if (Cloths[CurrentClothesType].hideCloth.Length > 0)
        {
            foreach (var item in Cloths[CurrentClothesType].hideCloth)
            {
                PlayerPrefs.SetInt(SavePath + Cloths[item].name, -1);
            }
        }
    }

    public void ClickBuy()
    {
        int price = GetClothInfo(Cloths[CurrentClothesType].clothItems, CurrentIndex).price;
        int myCoins = PlayerPrefsKey.GetGameCoins();

        // Having exactly the price is enough. A purchase marks the variant owned, saves it as
        // worn, adds one to the slot's Unlock counter and subtracts the price; related slots are
        // left unchanged.
        if (myCoins >= price)
        {
            PlayerPrefs.SetInt(SavePath + Cloths[CurrentClothesType].name + CurrentIndex.ToString(), 1);
            PlayerPrefs.SetInt(SavePath + Cloths[CurrentClothesType].name, CurrentIndex);
            PlayerPrefs.SetInt(SavePath + "Unlock" + Cloths[CurrentClothesType].name, PlayerPrefs.GetInt(SavePath + "Unlock" + Cloths[CurrentClothesType].name, 0) + 1);

            PlayerPrefsKey.AddGameCoins(-price);
        }
        else
        {
            // Without enough coins, the no-coin panel opens and the method returns before the UI
            // refresh.
            SelectSet.ClickAddCoin();
            return;
        }
        SetUIState();
    }
    #endregion
}
