/*
 * Counts finished actions and opens MorePanel when PlayerPrefsKey allows, with buttons to open a
 * store page or close the panel.
 */
using UnityEngine;

public class UIShowMore : MonoBehaviour
{
    public GameObject MorePanel;
    public static UIShowMore Instance;
    void Awake()
    {
        Instance = this;
    }
    public void ShowMore()
    {
        // This counter resets only when the panel opens, while the second counter records each
        // showing.
        PlayerPrefsKey.changeMoreNumber++;
        if (PlayerPrefsKey.CanShowMore)
        {
            MorePanel.SetActive(true);
            PlayerPrefsKey.changeMoreNumber = 0;
            PlayerPrefsKey.changeMoreShowAdsNumber++;
        }
    }

    public void ClickYes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
    }

    public void Later()
    {
        MorePanel.SetActive(false);
    }
}
