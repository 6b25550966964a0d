/*
 * Covers start-up and menu code. That means the splash screen that picks an analytics key and
 * loads the first level, and the coin, strength and ad-count helpers on PlayerPrefsKey. It also
 * covers the over-UI checks, the games menu, the scene-change buttons and the loading screen. Each
 * class resets Host in its constructor; the menu tests also add an EventSystem and put
 * MoreCloseTime in the past before every test.
 */
using System;
using System.Collections.Generic;
using Analytics;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class SplashTests
{
	public SplashTests() { Host.Reset(); }

	/// <summary>
	/// The Android keys the analytics singleton has collected, in the order the screens added them.
	/// </summary>
	static List<string> Keys() { return MonoSingleton<Flurry>.Instance.AndroidApiKeys; }

	[Fact]
	public void Splash_starts_analytics_with_the_key_of_the_product_then_loads_the_first_level()
	{
		var ads = Make.Ads();
		// The product name alone picks the key when it matches.
		Application.productName = "Talking Lion";
		Application.identifier = "talking.toy.funny.cat";
		Make.Thing<StartScreen>(s => s.FirstLevel = "GameScene");
		Assert.Equal("FLURRY_API_KEY_LION", Keys()[0]);
		// By 2.9 s an interstitial has been requested but the level has not loaded; it loads
		// before 3.1 s.
		Host.Run(2.9f);
		Assert.Equal(1, ads.InterstitialRequests);
		Assert.NotEqual("GameScene", SceneManager.GetActiveScene().name);
		Host.Run(0.2f);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Splash_falls_back_to_the_identifier_and_skips_the_request_when_an_ad_is_ready()
	{
		var ads = Make.Ads();
		ads.IsInterstitialReady = true;
		Application.productName = "Something";
		// This product name matches nothing, so the identifier picks the key. A second screen
		// whose identifier also matches nothing logs the error. With an interstitial already
		// ready, neither screen requests one.
		Application.identifier = "talking.toy.tyrannosaurus.rex.hd";
		Make.Thing<StartScreen>(s => s.FirstLevel = "GameScene");
		Application.identifier = "unknown";
		Make.Thing<StartScreen>(s => s.FirstLevel = "GameScene");
		Host.Step();
		Assert.Equal(new[] { "FLURRY_API_KEY_TYRANNOSAURUS_REX", "" }, Keys());
		Assert.Contains("Error: No Equal Id", Host.Log);
		Assert.Equal(0, ads.InterstitialRequests);
	}

	[Fact]
	public void FlurrySet_starts_analytics_only_on_the_first_load()
	{
		// Only the first FlurrySet starts analytics; it clears IsFirstLoad, so the second adds no
		// key.
		PlayerPrefsKey.IsFirstLoad = true;
		Application.productName = "TalkingBunny";
		Make.Thing<FlurrySet>();
		Make.Thing<FlurrySet>();
		Assert.Equal(new[] { "YOUR_FLURRY_API_KEY_BUNNY" }, Keys());
		Assert.False(PlayerPrefsKey.IsFirstLoad);
	}
}

public class CoinTests
{
	public CoinTests() { Host.Reset(); }

	[Fact]
	public void Coins_start_at_50_and_never_go_below_zero_and_each_change_is_told()
	{
		int told = 0;
		PlayerPrefsKey.EventHandle h = () => told++;
		PlayerPrefsKey.OnCoinChange += h;
		try
		{
			// With nothing stored, coins read 50. Adding 20 gives 70. Adding -100 would give -30
			// and is held at 0. Both changes raise OnCoinChange.
			Assert.Equal(50, PlayerPrefsKey.GetGameCoins());
			PlayerPrefsKey.AddGameCoins(20);
			Assert.Equal(70, PlayerPrefs.GetInt("GameCoins"));
			PlayerPrefsKey.AddGameCoins(-100);
			Assert.Equal(0, PlayerPrefsKey.GetGameCoins());
			Assert.Equal(2, told);
		}
		finally { PlayerPrefsKey.OnCoinChange -= h; }
	}

	[Fact]
	public void Strength_is_capped_at_100_and_its_time_stamp_counts_days_of_24_hours()
	{
		// Strength reads 100 by default. A stored 130 reads back as 100 through GetStrengthValue,
		// while -5 reads back unchanged through GetStrength.
		Assert.Equal(100, PlayerPrefsKey.GetStrength());
		PlayerPrefsKey.SetStrengthValue(130);
		Assert.Equal(100, PlayerPrefsKey.GetStrengthValue());
		PlayerPrefsKey.SetStrengthValue(-5);
		Assert.Equal(-5, PlayerPrefsKey.GetStrength());
		// 1 day, 1 hour, 1 minute and 1 second is 86400 + 3600 + 60 + 1 = 90061 seconds.
		Assert.Equal(86400 + 3600 + 60 + 1, PlayerPrefsKey.timeChangeToSecond(1, 1, 1, 1));
		// With no stamp the time reads "0"; after SetStrengthTime it begins with the current month
		// and a dash.
		Assert.Equal("0", PlayerPrefsKey.getStrengthTime());
		PlayerPrefsKey.SetStrengthTime();
		Assert.StartsWith(DateTime.Now.Month + "-", PlayerPrefsKey.getStrengthTime());
	}

	[Fact]
	public void More_and_destroy_ad_thresholds()
	{
		// The pairs checked: 0 and 0 allow More, 2 shown with count 5 does not, and count 6 does.
		// For destroy ads, 1 and 1 block, and count 2 allows.
		PlayerPrefsKey.changeMoreShowAdsNumber = 0; PlayerPrefsKey.changeMoreNumber = 0;
		Assert.True(PlayerPrefsKey.CanShowMore);
		PlayerPrefsKey.changeMoreShowAdsNumber = 2; PlayerPrefsKey.changeMoreNumber = 5;
		Assert.False(PlayerPrefsKey.CanShowMore);
		PlayerPrefsKey.changeMoreNumber = 6;
		Assert.True(PlayerPrefsKey.CanShowMore);
		PlayerPrefsKey.DestroyShowAdsNumber = 1; PlayerPrefsKey.DestroyAdsNumber = 1;
		Assert.False(PlayerPrefsKey.CanShowDestroyAds);
		PlayerPrefsKey.DestroyAdsNumber = 2;
		Assert.True(PlayerPrefsKey.CanShowDestroyAds);
	}

	[Fact]
	public void Pointer_over_NGUI_collider_or_uGUI_counts_as_over_UI()
	{
		// An orthographic camera with UICamera and a 2 by 2 collider at the origin: a pointer over
		// the collider counts as over UI, and (10, 10) does not.
		var cam = Make.Thing<Camera>(c => { c.orthographic = true; c.transform.position = new Vector3(0, 0, -10); });
		cam.gameObject.AddComponent<UICamera>();
		var button = Make.Thing<BoxCollider>(b => b.size = new Vector3(2, 2, 1));
		Host.Pointer(new Vector3(640, 360));
		Assert.True(PlayerPrefsKey.IsMouseOverUI);
		Host.Pointer(new Vector3(10, 10));
		Assert.False(PlayerPrefsKey.IsMouseOverUI);

		// With an EventSystem, IsMouseOverUGUI follows the pointer-over flag. It also reads true
		// for less than 0.6 s after MoreCloseTime is set to now.
		Make.Thing<EventSystem>();
		PlayerPrefsKey.MoreCloseTime = -10f;
		Assert.False(PlayerPrefsKey.IsMouseOverUGUI);
		Host.PointerOverUI = true;
		Assert.True(PlayerPrefsKey.IsMouseOverUGUI);
		Host.PointerOverUI = false;
		PlayerPrefsKey.MoreCloseTime = Time.time;
		Assert.True(PlayerPrefsKey.IsMouseOverUGUI);
		Host.Run(0.6f);
		Assert.False(PlayerPrefsKey.IsMouseOverUGUI);
	}
}

public class MenuTests
{
	public MenuTests() { Host.Reset(); Make.Thing<EventSystem>(); PlayerPrefsKey.MoreCloseTime = -10f; }

	static string Scene() { return SceneManager.GetActiveScene().name; }

	[Fact]
	public void Games_menu_shows_the_banner_and_loads_the_chosen_game_behind_the_loading_panel()
	{
		var ads = Make.Ads();
		// Time scale starts at 0 so the test shows the menu setting it back to 1 on start, along
		// with showing the banner.
		Time.timeScale = 0f;
		var panel = new GameObject("Loading");
		panel.SetActive(false);
		var menu = Make.Thing<UIGames>(m => m.LoadingPanel = panel);
		Host.Step();
		Assert.True(ads.BannerShown);
		Assert.Equal(1f, Time.timeScale);
		// Choosing a game shows the loading panel at once and loads the scene within 0.1 s, hiding
		// the banner.
		menu.SelectGames("BreakOut");
		Assert.True(panel.activeSelf);
		Assert.NotEqual("BreakOut", Scene());
		Host.Run(0.1f);
		Assert.Equal("BreakOut", Scene());
		Assert.False(ads.BannerShown);
	}

	[Fact]
	public void Leaving_the_menu_tries_an_ad_and_goes_home_and_taps_over_UI_are_ignored()
	{
		var ads = Make.Ads();
		var menu = Make.Thing<UIGames>();
		// Exit while the pointer is over UI loads nothing.
		Host.PointerOverUI = true;
		menu.ExitGames();
		Assert.Empty(Host.LoadedScenes);
		Host.PointerOverUI = false;

		menu = Make.Thing<UIGames>();
		// Escape also leaves for GameScene.
		Host.Press(KeyCode.Escape);
		Host.Step();
		Assert.Equal("GameScene", Scene());

		// For each seed the test first draws the same Random.Range(0, 2) the menu is expected to
		// draw. A 0 means the video plays; a 1 means the ready interstitial is used up.
		foreach (int seed in new[] { 1, 2, 3, 4, 5, 6 })
		{
			Make.Thing<EventSystem>();
			ads = Make.Ads();
			ads.IsInterstitialReady = true;
			Advertisement.SetReady("video", ShowResult.Finished);
			ads.IsVideoAdReady = true;
			Random.InitState(seed);
			int pick = Random.Range(0, 2);
			Random.InitState(seed);
			Make.Thing<UIGames>().ExitGames();
			Assert.Equal("GameScene", Scene());
			Assert.Equal(pick == 0, Advertisement.Shown.Count == 1);
			Assert.Equal(pick == 1, !ads.IsInterstitialReady);
			Advertisement.Shown.Clear();
		}
	}

	[Fact]
	public void Scene_change_buttons_hide_the_banner_and_pass_the_next_scene_to_the_loader()
	{
		var ads = Make.Ads();
		ads.ShowBannerAds(TextAnchor.LowerCenter);
		// BGIndex 1 selects the second walk scene name, ThemePark.
		PlayerPrefs.SetInt("BGIndex", 1);
		var change = Make.Thing<UIChangeScene>(c => { c.WalkSceneNames = new[] { "WalkScene", "ThemePark" }; c.SceneName = "Loading"; c.NextSceneName = "DestroyScene"; });
		change.GoWalkScene();
		Assert.Equal("ThemePark", Scene());
		Assert.False(ads.BannerShown);
		// ChangeScene loads the loader scene and stores the scene it should load next.
		change.ChangeScene();
		Assert.Equal("Loading", Scene());
		Assert.Equal("DestroyScene", PlayerPrefsKey.NextScene);
	}

	[Fact]
	public void Loading_screen_shows_a_tip_and_activates_the_next_scene_only_when_the_bar_is_full()
	{
		PlayerPrefsKey.NextScene = "DestroyScene";
		var image = Make.Thing<Image>();
		var info = Make.Thing<Text>();
		Make.Thing<UILoading>(l => { l.LoadingImage = image; l.LoadingInfo = info; });
		Host.Step();
		// The tip comes from the list for the next scene. At 0.2 s the bar is partly full and
		// nothing has loaded; by 1.2 s it is full and the next scene has been loaded.
		Assert.Contains(info.text, new[] { "Destroy all buildings", "Gorillas can grow", "Destroy cars and trees" });
		Host.Run(0.2f);
		Assert.True(image.fillAmount > 0f && image.fillAmount < 1f);
		Assert.Empty(Host.LoadedScenes);
		Host.Run(1f);
		Assert.Equal(1f, image.fillAmount);
		Assert.Equal(new[] { "DestroyScene" }, Host.LoadedScenes);

		// A walk scene as the next scene gives a tip from the playground list.
		PlayerPrefsKey.NextScene = "WalkScene";
		info = Make.Thing<Text>();
		Make.Thing<UILoading>(l => { l.LoadingImage = Make.Thing<Image>(); l.LoadingInfo = info; });
		Host.Step();
		Assert.Contains(info.text, new[] { "Playing in the playground", "Close to rides and ride", "Try to jump over the low railings", "Enjoy the scenery on the Ferris wheel", "Try a bumper car" });
	}
}
