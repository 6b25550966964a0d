/*
 * Static helpers kept on a MonoBehaviour: pointer-over-UI checks, a coin balance and a strength
 * value stored in PlayerPrefs, and shared counters that decide when extra ad or "more" screens may
 * appear. Coins change only through AddGameCoins, which stores the clamped total and then raises
 * OnCoinChange, so listeners can read the new value with GetGameCoins.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class PlayerPrefsKey : MonoBehaviour 
{
	#region Unity3d Action

	public delegate void EventHandle();

	public static event EventHandle OnCoinChange;  // 每次获得新币，从 AddGameCoins函数中调用。

	#endregion

	public static bool IsMouseOverUI
	{
		get{
			var eventPos = Input.mousePosition;
			// A hit from UICamera.Raycast counts as the pointer being over UI, and the collider's
			// object is read from lastHit only when the raycast succeeded.
			GameObject go = UICamera.Raycast(eventPos) ? UICamera.lastHit.collider.gameObject : null;
			if (go != null){
				return true;
			}
			return false;
		}
	}

	public static bool IsMouseOverUGUI
	{
		get
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
				return true;
            }
			// For 0.5 seconds after MoreCloseTime is set, input is still reported as over UI even
			// when no UI element is under the pointer.
			if (Time.time - MoreCloseTime < 0.5f)
            {
				return true;
            }
			return false;
		}
	}

	#region Game Coins
	public static void AddGameCoins(int Coins)
    {
		int NewValue = GetGameCoins() + Coins;

        // A negative total is stored as 0, so 30 coins plus -50 saves 0 rather than -20, and the
        // event still fires afterwards.
        if (NewValue < 0) {
			PlayerPrefs.SetInt("GameCoins", 0);
		} else {
			PlayerPrefs.SetInt("GameCoins",NewValue);
		}

        if (OnCoinChange != null)
        {
			OnCoinChange();
        }
	}

	public static int GetGameCoins()
    {
		// A player with no saved value starts with 50 coins.
		return PlayerPrefs.GetInt("GameCoins", 50);
	}
	#endregion

	
    public static bool IsShowAdsBefore = false; // 是否提前展示广告！
    public static bool IsShowNativeMore = false; // 是否有设置尺寸的（native ）
    public static bool IsShowNetMore = false;    // 是否从服务器有更多（两个共可用！）

    public static bool IsFirstLoad = true;       // 进入游戏是否第一次加载


    public static int GameSceneAdsShowNum = 0;
	public static int GameSceneAdsShowNumMax = 2;  // 游戏场景中展示广告次数！达到一定量出现more （万能的）

	public static string NextScene = "WalkScene";
    public static float MoreCloseTime = 0f;  // 用于判断更多点击，区分于游戏场景切换（用时间判断！）

    #region 体力和体力回复
    public static int changeMoreNumber = 0;  // 大全中进入游戏次数, 
	public static int changeMoreShowAdsNumber = 0; // 体力不足中进入全局次数, 用来判断展示啥（添加的池子问题！！！）

	public static int DestroyAdsNumber = 0;   // 用来判断销毁视频广告的使用次数， 
	public static int DestroyShowAdsNumber = 1; 
	// 上面两个值是相比，判断销毁视频广告是否可以看

	#region 判断展示more 的问题
	public static bool CanShowMore
	{
		get
        {
			var showNumber = changeMoreShowAdsNumber;
			if (changeMoreShowAdsNumber == 0)
            {}
            else
            {
				// The threshold grows as triangular numbers: 0 gives 0, so any non-negative
				// changeMoreNumber passes, 1 gives 3*2/2 = 3, and 2 gives 4*3/2 = 6.
				showNumber = (showNumber + 2) * (showNumber + 1) / 2;
            }
            if (changeMoreNumber >= showNumber)
            {
				return true;
            }
            return false;
		}
	}

	public static bool CanShowDestroyAds
    {
		get
        {
			// With the default DestroyShowAdsNumber of 1, DestroyAdsNumber must reach 2.
			var showNumber = DestroyShowAdsNumber * 2;
            if (DestroyAdsNumber >= showNumber)
            {
				return true;
            }
            return false;
        }
	}
	#endregion


	public static int timeChangeToSecond(int day, int hour, int minute, int second)
    {
		// Day 2, hour 3, minute 4, second 5 gives 5 + 240 + 10800 + 172800 = 183845.
		return second + minute * 60 + hour * 3600 + day * 24 * 3600;
    }

	public static string getStrengthTime()
    {
		return PlayerPrefs.GetString("StrengthTime", "0");
    }

    public static void SetStrengthTime()
    {
		string strengthtime = string.Empty;
		// Saved as the month, a dash, then the day-and-time value from timeChangeToSecond;
		// getStrengthTime returns "0" if nothing has been saved.
		strengthtime = DateTime.Now.Month + "-" + timeChangeToSecond(DateTime.Now.Day, DateTime.Now.Hour,
		   DateTime.Now.Minute, DateTime.Now.Second);
		PlayerPrefs.SetString("StrengthTime", strengthtime);
    }

	// 体力的问题：
    public static int GetStrength()
    {
		return GetStrengthValue();
    }

    public static void SetStrengthValue(int value)
    {
        // Only capped above: lower values, including negatives, are stored as given, and an
        // unsaved value reads back as 100.
        if (value > 100)
            value = 100;
		PlayerPrefs.SetInt("StrengthValue", value);
    }

    public static int GetStrengthValue()
    {
		return PlayerPrefs.GetInt("StrengthValue", 100);
    }

	#endregion
}
