/*
 * Panel for browsing, buying and selecting the options of one ReplacFurnitureReaction. The static
 * instance set in Awake backs Show and Hide. ShowFurnitureInfo takes a reaction and starts on its
 * saved choice. ButtonLeft and ButtonRight wrap through the browsable range, and ReplaceFurniture
 * updates the buttons from the entry's lock, buy and select state and the coin count, then
 * previews it. ButtonOk and ButtonBuy commit through SelectCurrentTag and then HideFurnitureInfo,
 * which reapplies the selected entries, so an uncommitted preview is reverted.
 */
using UnityEngine;
public class UIFurnitureInfo : MonoBehaviour
{
    /// <summary>
    /// Static Show and Hide go through this, so they need Awake to have run first.
    /// </summary>
    public static UIFurnitureInfo instance;
	public GameObject _game_obj;
    public GameObject panelfurniture;
    public UILabel label_name;
    public GameObject label_current;
    public GameObject buttonbuy;
    public GameObject buttonselect;
    public GameObject buttonlock;
    public GameObject scenebuttonpanel;
    public GameObject panelgoldnotenough;
    public GameObject panelgoldnotunlock;
	public AudioSource AudioSet;
	public AudioClip ClickSound;
    /// <summary>
    /// The reaction being browsed; it is set to null whenever the browsing view closes.
    /// </summary>
    private ReplacFurnitureReaction replacefurniture;
    private int current_tag;
	void Awake ()
	{
        instance = this;
	}

	public static void Show(){	
		instance._Show ();
	}

	public void _Show(){  
		if(_game_obj!=null){
			_game_obj.SetActive(true);
		}		
	}

	public static void Hide(){
		instance._Hide ();
	}
	
	/// <summary>
	/// Hiding also closes the browsing view and reverts any uncommitted preview.
	/// </summary>
	public void _Hide(){		
		if (_game_obj != null) {
			_game_obj.SetActive(false);
            
		}
        HideFurnitureInfo();
	}
    public void Buttonback()
    {
		Hide ();
    }

    /// <summary>
    /// Restores the look of any reaction still open, then starts on the last selected entry in
    /// range, or 0 if none is selected. For example, outdoor with 5 entries scans only indices 0
    /// and 1.
    /// </summary>
    public void ShowFurnitureInfo(ReplacFurnitureReaction _replacefurniture)
    {
        if (panelfurniture != null)
        {
            panelfurniture.SetActive(true);
        }
        if (replacefurniture)
        {
            replacefurniture.ShowSelecttagObj();
            replacefurniture = null;
        }
        replacefurniture = _replacefurniture;
        current_tag = 0;
        int temp_length = 0;
        if (replacefurniture.is_outdoor)
        {
           temp_length = replacefurniture.furnituredatas.Length / 2;
        }
        else
        {
            temp_length = replacefurniture.furnituredatas.Length;
        }
        for (int i = 0; i < temp_length; i++)
        {
            if (replacefurniture.furnituredatas[i].furniture_is_select)
            {
                current_tag = i;
            }
        }
        ReplaceFurniture();
    }
 
    public void HideFurnitureInfo()
    {

        if (panelfurniture != null)
        {
            panelfurniture.SetActive(false);
        }

        if (replacefurniture)
        {
            replacefurniture.ShowSelecttagObj();
            replacefurniture = null;
        }

        if (buttonbuy && buttonbuy.activeSelf)
        {
            buttonbuy.SetActive(false);
        }
        if (buttonselect && buttonselect.activeSelf)
        {
            buttonselect.SetActive(false);
        }       
    }
    /// <summary>
    /// Wraps from 0 to the last browsable index; with 6 entries that is 2 outdoors and 5 indoors.
    /// </summary>
    public void ButtonLeft()
    {
		PlayAudio (ClickSound);
        current_tag -= 1;
        if (replacefurniture.is_outdoor)
        {
            if (current_tag < 0)
            {
                current_tag = replacefurniture.furnituredatas.Length / 2 - 1;
            }
        }
        else
        {
            if (current_tag < 0)
            {
                current_tag = replacefurniture.furnituredatas.Length - 1;
            }
        }
        ReplaceFurniture();
    }
    /// <summary>
    /// Wraps to 0 past the last browsable index.
    /// </summary>
    public void ButtonRight()
    {
		PlayAudio (ClickSound);
        current_tag += 1;
        if (replacefurniture.is_outdoor)
        {
            if (current_tag > replacefurniture.furnituredatas.Length / 2 - 1)
            {
                current_tag = 0;
            }
        }
        else
        {
            if (current_tag > replacefurniture.furnituredatas.Length - 1)
            {
                current_tag = 0;
            }
        }
        ReplaceFurniture();
    }
    /// <summary>
    /// Unlocked and bought shows Select, plus the current marker if it is the saved choice.
    /// Unlocked but not bought shows Buy with its price. Locked shows the lock with its unlock
    /// level and Buy as well. An empty list returns before anything changes.
    /// </summary>
    void ReplaceFurniture()
    {
        if (replacefurniture.furnituredatas.Length <= 0)
        {
            return;
        }

        if (replacefurniture.furnituredatas[current_tag].GetFurnitureIsUnlock())
        {
            if(buttonlock)
            {
                buttonlock.SetActive(false);       
            }
         
            if (replacefurniture.furnituredatas[current_tag].GetFurnitureIsBuy())
            {        
                if (buttonbuy && buttonbuy.activeSelf)
                {
                    buttonbuy.SetActive(false);
                }
                if(buttonselect && !buttonselect.activeSelf)
                {
                    buttonselect.SetActive(true);
                }

                if (replacefurniture.furnituredatas[current_tag].GetFurnitureIsSelect())
                {
                    label_current.SetActive(true);
                }
                else
                {
                    label_current.SetActive(false);
                }
            }
            else
            {
                if(buttonbuy)
                {
                    buttonbuy.SetActive(true);
                    // The Buy button needs children named Label and SpriteBg; SpriteBg shows when
                    // the price exceeds the coins, for example price 300 with 200 coins.
                    buttonbuy.transform.Find("Label").GetComponent<UILabel>().text = replacefurniture.furnituredatas[current_tag].furniture_price.ToString();
				
                    if (replacefurniture.furnituredatas[current_tag].furniture_price <= PlayerPrefsKey.GetGameCoins())
                    {
                        buttonbuy.transform.Find("SpriteBg").gameObject.SetActive(false);
                    }
                    else
                    {
                        buttonbuy.transform.Find("SpriteBg").gameObject.SetActive(true);
                    }
                }
                if(buttonselect)
                {
                    buttonselect.SetActive(false);
                }
                label_current.SetActive(false);
            }           
        }
        else
        {
            if(buttonlock)
            {
                buttonlock.SetActive(true);
                // The lock button needs a LabelNum child.
                buttonlock.transform.Find("LabelNum").GetComponent<UILabel>().text = replacefurniture.furnituredatas[current_tag].furniture_unlocklevel.ToString();
            }
           
            if(buttonbuy)
            {
                buttonbuy.SetActive(true);
                buttonbuy.transform.Find("Label").GetComponent<UILabel>().text =   replacefurniture.furnituredatas[current_tag].furniture_price.ToString();
                if (replacefurniture.furnituredatas[current_tag].furniture_price <= PlayerPrefsKey.GetGameCoins())
                {
                    buttonbuy.transform.Find("SpriteBg").gameObject.SetActive(false);
                }
                else
                {
                    buttonbuy.transform.Find("SpriteBg").gameObject.SetActive(true);
                }
            }

            if(buttonselect)
            {
                buttonselect.SetActive(false);
            }
            label_current.SetActive(false);
        }
		// The entry is previewed after the buttons are set, so the scene matches what the panel
		// shows.
		if (replacefurniture != null) {
            replacefurniture.ShowCurrentTagObj(current_tag);
		}
		if (label_name != null) {
			label_name.text = replacefurniture.furnituredatas[current_tag].GetFurnitureName ();
		}
    }
    /// <summary>
    /// Commits only an unlocked entry; closing then reapplies the selected entries, which now
    /// include it.
    /// </summary>
    public void ButtonOk()
    {
		PlayAudio (ClickSound);
        if (replacefurniture != null && replacefurniture.furnituredatas[current_tag].GetFurnitureIsUnlock())
        {
			replacefurniture.SelectCurrentTag (current_tag);			
		    HideFurnitureInfo();
            
        }
    }
    /// <summary>
    /// Buying needs the entry unlocked and a price no greater than the coins. For example, price
    /// 300 with 500 coins leaves 200, marks the entry bought, selects it and closes. Otherwise the
    /// not-enough-gold or not-unlocked notice opens.
    /// </summary>
    public void ButtonBuy()
    {
		PlayAudio (ClickSound);
        if (replacefurniture != null && replacefurniture.furnituredatas[current_tag].GetFurnitureIsUnlock())
        {
            if (replacefurniture.furnituredatas[current_tag].furniture_price <= PlayerPrefsKey.GetGameCoins())
            {
                replacefurniture.furnituredatas[current_tag].SetFurnitureIsBuy();
                PlayerPrefsKey.AddGameCoins(-replacefurniture.furnituredatas[current_tag].furniture_price);
				replacefurniture.SelectCurrentTag (current_tag);
			    HideFurnitureInfo();
            }
            else
            {
                panelgoldnotenough.SetActive(true);
            }
        }
        else
        {
            panelgoldnotunlock.SetActive(true);
        }
    }
    public void ButtonCloseNotEnoughGold()
    {
        panelgoldnotenough.SetActive(false);
    }
    public void ButtonCloseNotUnlock()
    {
        panelgoldnotunlock.SetActive(false);
    }
	/// <summary>
	/// All button sounds share one AudioSource, so a new click replaces the clip that was playing.
	/// </summary>
	public void PlayAudio(AudioClip clip){
		AudioSet.clip = clip;
		AudioSet.Play ();
	}
}
