/*
 * Rewards the player with XP and coins. AddCoin sends the score to the PlayerGrowing singleton
 * when one exists, then spawns a coin popup under the canvas that Initialize looked up. Initialize
 * must run first so the popup has a parent. Coins are stored only if the popup loaded.
 */
using DestroySpace;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionManager
{
    private static Vector2 Pos = new Vector2(-97f, -298f);
    public static Transform UIParent;
    public static void Initialize()
    {
        UIParent = GameObject.Find("Canvas").transform;
    }
   
    /// <summary>
    /// Adds the coin.
    /// </summary>
    public static void AddCoin(string type, int score)
    {
        // A zero score gives no XP, no popup and no coins.
        if (score == 0)
        {
            return;
        }

        if(PlayerGrowing.Instance)
        {
            PlayerGrowing.Instance.AddXp(score);
        }

        GameObject insGo = Loader.LoadUI("AddCoin");
        if (insGo)
        {
            insGo.transform.SetParent(UIParent);
            insGo.transform.localScale = Vector3.one;
            insGo.GetComponent<RectTransform>().anchoredPosition = Pos;

            insGo.transform.Find("Coin/Text").GetComponent<Text>().text = "x " + score;
            PlayerPrefsKey.AddGameCoins(score);
        }
    }
}
