/*
 * These xUnit tests drive the home screen, the more-games panels and the cross-promotion
 * controller inside a simulated Unity host. Each class's constructor calls Host.Reset, so every
 * test starts from the host's reset state. The tests advance frames with Host.Step or Host.Run and
 * read results from recorded side effects: Host.OpenedUrls, the last message in
 * gmTerminator.gm.sentToAndroid, AGShare.shared and the active scene. CrossPromoTests also run a
 * local HttpListener on a background thread, which serves the descriptor JSON and PNG images that
 * the controller downloads, and they poll with Until because those results arrive over several
 * frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DeadMosquito.AndroidGoodies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velnotia.CrossPromo;
using Xunit;

/// <summary>
/// The constructor builds one home screen with its four panels, plus the ads manager, more-apps
/// handler, pet scene, screenshot control and a label placed at a fixed hierarchy path. The three
/// tests share these fields.
/// </summary>
public class HomeTests
{
	MobileAdsManager ads;
	MoreAppsHandler more;
	PetScene pet;
	UIOutDoor home;
	ScreenShotControl shot;
	UILabel moreLabel;

	public HomeTests()
	{
		Host.Reset();
		PlayerPrefsKey.MoreCloseTime = -10f;
		ads = Make.Ads();
		more = Make.Thing<MoreAppsHandler>();
		pet = new PetScene();
		// The first test expects this label's text to have changed by the time it runs, so the
		// object name UIReplace and the exact child path matter.
		moreLabel = Make.Path(new GameObject("UIReplace"), "UI Root/Panel_Main/ButtonMore/Sprite/Label").AddComponent<UILabel>();
		// customName becomes the prefix of the saved screenshot's file name, which the photo test
		// matches.
		shot = Make.Thing<ScreenShotControl>(s => { s.ScreenShotPanel = Make.Panel("ScreenShot"); s.TextureShot = Make.Thing<UITexture>(); s.customName = "Toy"; });
		home = Make.Thing<UIOutDoor>(h =>
		{
			// Only MainPanel starts active, and the Escape test relies on the other three starting
			// hidden.
			h.MainPanel = Make.Panel("Main", true); h.MoreAppPanel = Make.Panel("MoreApp"); h.RatePanel = Make.Panel("Rate"); h.ExitPanel = Make.Panel("Exit");
		});
	}

	/// <summary>
	/// Returns the most recent message queued for Android, or null when nothing has been sent.
	/// </summary>
	static string Sent() { return gmTerminator.gm.sentToAndroid.LastOrDefault(); }

	[Fact]
	public void Home_screen_buttons_do_their_jobs()
	{
		// The label is already replaced once construction has finished, before any frame has run.
		Assert.Equal("隐私政策", moreLabel.text);
		// The sleep timeout is reset first, so the assert after the step shows that the first
		// frame sets NeverSleep rather than that a leftover value remained.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Host.Step();
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.True(ads.BannerShown);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstLoadMore"));
		pet.Idle();
		int action = 0;
		// The second argument of MoveComplete carries the action number, so the string "4" passed
		// to ClickPlayerAni is expected to arrive as the int 4.
		pet.control.MoveComplete += (s, n) => action = n;
		home.ClickPlayerAni("4");
		Assert.Equal(4, action);
		// Each button sends its own numeric code: 2 for more apps, 0 for rate and 3 for small
		// games.
		home.ShowMoreApp(); Assert.Equal("u3dToJava_msg:2", Sent());
		home.ShowRatePanel(); Assert.Equal("u3dToJava_msg:0", Sent());
		home.SmallGames(); Assert.Equal("u3dToJava_msg:3", Sent());
		home.ClickMoreApp("5");
		Assert.Equal("market://details?id=talking.toy.funny.monkey", Host.OpenedUrls.Last());
		// Changing the identifier before Rate shows that the store link is built from the current
		// identifier at call time.
		Application.identifier = "talking.toy.funny.dog";
		home.RatePanel.SetActive(true);
		// Time is frozen first, which proves that Rate sets the time scale back to 1 as well as
		// hiding its panel.
		Time.timeScale = 0;
		home.Rate();
		Assert.Equal("market://details?id=talking.toy.funny.dog", Host.OpenedUrls.Last());
		Assert.False(home.RatePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		home.Share();
		Assert.Contains("market://details?id=talking.toy.funny.dog", AGShare.shared.Last().Text);
		home.GoDress();
		Assert.Equal("DressScene", SceneManager.GetActiveScene().name);
		Assert.False(ads.BannerShown);
	}

	[Fact]
	public void Escape_closes_the_first_open_panel_and_otherwise_opens_the_exit_panel()
	{
		Host.Step();
		// One press followed by one step lets a single Update see the key.
		void Escape() { Host.Press(KeyCode.Escape); Host.Step(); }
		// With two panels open, one Escape closes only the more-apps panel, which shows a fixed
		// order of priority between panels.
		home.MoreAppPanel.SetActive(true); home.RatePanel.SetActive(true);
		Escape();
		Assert.False(home.MoreAppPanel.activeSelf);
		Assert.True(home.RatePanel.activeSelf);
		Escape();
		Assert.False(home.RatePanel.activeSelf);
		// With no panel open, Escape opens the exit panel, pauses time and hides the banner
		// without showing the more-apps handler. The next Escape undoes all three and shows the
		// handler.
		Escape();
		Assert.True(home.ExitPanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(ads.BannerShown);
		Assert.False(more.Shown);
		Escape();
		Assert.False(home.ExitPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(more.Shown);
		shot.ScreenShotPanel.SetActive(true);
		Escape();
		Assert.False(shot.ScreenShotPanel.activeSelf);
		// Closing the screenshot panel by Escape sends code 110.
		Assert.Equal("u3dToJava_msg:110", Sent());
		home.ShowExitPanel();
		home.Exit();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Host.QuitCalled);
		Assert.False(ads.BannerShown);
	}

	[Fact]
	public void The_photo_pauses_the_game_and_saves_or_shares_the_picture()
	{
		Host.Step();
		int entrances = 0;
		// An argument of -1 marks the pet's entrance move, which is expected once after saving and
		// again after closing.
		pet.control.MoveComplete += (s, n) => { if (n == -1) entrances++; };
		shot.CaptureRenderTexture();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(shot.ScreenShotPanel.activeSelf);
		Assert.Equal(1280, shot.TextureShot.mainTexture.width);
		Assert.False(more.Shown);
		shot.SaveScreenShot();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, entrances);
		Assert.False(shot.ScreenShotPanel.activeSelf);
		var saved = Directory.GetFiles(ScreenShotPath.persistentDataPath).Single();
		// The name is customName, "_Camera_", a year-month-day-hour-minute-second stamp and the
		// 1280x720 size. Backslashes become slashes so the pattern also holds on Windows paths.
		Assert.Matches(@"Toy_Camera_\d{4}-\d\d-\d\d-\d\d-\d\d-\d\d_1280x720\.png$", saved.Replace('\\', '/'));
		// Compares the file's first four bytes against a fixed signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(saved).Take(4));
		// Keeps the first preview so the test can show that a second capture destroys it. A
		// destroyed Unity object compares equal to null.
		var preview = shot.TextureShot.mainTexture;
		shot.CaptureRenderTexture();
		shot.ShareTexture();
		Assert.Equal(1280, AGShare.shared.Last().Image.width);
		Host.Step();
		Assert.True(preview == null);
		shot.CloseScreenShot();
		Assert.Equal(2, entrances);
		// Sharing writes no file, so only the earlier save remains.
		Assert.Single(Directory.GetFiles(ScreenShotPath.persistentDataPath));
	}
}

public class MoreGamesTests
{
	public MoreGamesTests() { Host.Reset(); }

	[Fact]
	public void More_games_panel_opens_a_link_or_closes_after_half_a_second_with_ads_back()
	{
		var ads = Make.Ads();
		var home = Make.Thing<UIOutDoor>(h => { h.MoreAppPanel = Make.Panel("More"); h.RatePanel = Make.Panel("Rate"); h.ExitPanel = Make.Panel("Exit"); });
		var panel = Make.Thing<UIMoreGames>();
		panel.ClickMoreApp("market://details?id=x");
		Assert.Equal("market://details?id=x", Host.OpenedUrls.Last());
		// The panel hides after a delay between 0.4 and 0.6 seconds and then brings the banner
		// back.
		panel.CloseMoreApp();
		Host.Run(0.4f);
		Assert.True(panel.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(panel.gameObject.activeSelf);
		Assert.True(ads.BannerShown);
	}

	[Fact]
	public void Show_more_opens_after_a_growing_number_of_finished_runs()
	{
		// Trace: with the count at 0 and the threshold at 1, two calls leave the panel hidden. The
		// third call shows it, resets the count to 0 and raises the threshold to 2, so each later
		// prompt needs more runs.
		PlayerPrefsKey.changeMoreNumber = 0; PlayerPrefsKey.changeMoreShowAdsNumber = 1;
		var more = Make.Thing<UIShowMore>(m => m.MorePanel = Make.Panel("More"));
		more.ShowMore(); more.ShowMore();
		Assert.False(more.MorePanel.activeSelf);
		more.ShowMore();
		Assert.True(more.MorePanel.activeSelf);
		Assert.Equal(0, PlayerPrefsKey.changeMoreNumber);
		Assert.Equal(2, PlayerPrefsKey.changeMoreShowAdsNumber);
		more.ClickYes();
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", Host.OpenedUrls.Last());
		more.Later();
		Assert.False(more.MorePanel.activeSelf);
	}

	[Fact]
	public void Full_screen_more_pages_with_wrap_around_and_opens_the_pages_link()
	{
		var panel = Make.Thing<UIPanel>();
		var dots = new[] { Make.Panel("0"), Make.Panel("1"), Make.Panel("2") };
		// There are three pages, one dot each. From the fitted offsets a page is 480 units wide,
		// so page 2 sits at clip offset 960 and panel position -960.
		var pages = Make.Thing<UIFullScreenMore>(p => { p.scrollViewPanel = panel; p.ScrollBarTag = dots; });
		Host.Step();
		Assert.True(dots[0].activeSelf);
		// Previous from the first page wraps to the last page.
		pages.Previous();
		Assert.Equal(new Vector2(960, 0), panel.clipOffset);
		Assert.Equal(new Vector3(-960, 0, 0), panel.transform.localPosition);
		Assert.Equal(new[] { false, false, true }, dots.Select(d => d.activeSelf));
		pages.DownLoad();
		Assert.Equal("market://details?id=toy.funny.panda.bubble", Host.OpenedUrls.Last());
		// Next from the last page wraps back to the first page, and the dots update on the
		// following step.
		pages.Next();
		Host.Step();
		Assert.Equal(new[] { true, false, false }, dots.Select(d => d.activeSelf));
		pages.DownLoad();
		Assert.Equal("market://details?id=talking.toy.pet.match", Host.OpenedUrls.Last());
		// An offset of 500 is closest to page 1 at 480, so the dot and the link follow the panel's
		// real offset rather than only the Next and Previous calls.
		panel.clipOffset = new Vector2(500, 0);
		Host.Step();
		Assert.Equal(new[] { false, true, false }, dots.Select(d => d.activeSelf));
		pages.DownLoad();
		Assert.Equal("market://details?id=game.funny.match.candy", Host.OpenedUrls.Last());
	}
}

public class CrossPromoTests : IDisposable
{
	/// <summary>
	/// Stop in Dispose ends the listener, which makes the blocked GetContext throw and lets Serve
	/// exit through its catch.
	/// </summary>
	readonly HttpListener server = new HttpListener();
	readonly string url;
	/// <summary>
	/// Volatile because the test thread writes it while the serving thread reads it.
	/// </summary>
	volatile string descriptor;
	public CrossPromoTests()
	{
		Host.Reset();
		// Ports are tried upward from 18000 plus the process id mod 1000 until Start succeeds. For
		// example, id 4321 starts at 18321, which keeps test processes running at the same time
		// apart.
		for (int port = 18000 + Environment.ProcessId % 1000; ; port++)
		{
			try { server.Prefixes.Clear(); server.Prefixes.Add("http://127.0.0.1:" + port + "/"); server.Start(); url = "http://127.0.0.1:" + port + "/"; break; }
			catch (HttpListenerException) { }
		}
		// As a background thread it cannot keep the test process alive.
		new Thread(Serve) { IsBackground = true }.Start();
	}
	public void Dispose() { server.Stop(); }

	void Serve()
	{
		try
		{
			while (server.IsListening)
			{
				var ctx = server.GetContext();
				var path = ctx.Request.Url.AbsolutePath;
				// The /adsFull.json path gets the current descriptor, any /image/ name gets a
				// 64x32 PNG, and every other path gets 404.
				byte[] body = path == "/adsFull.json" ? Encoding.UTF8.GetBytes(descriptor) : path.StartsWith("/image/") ? new Texture2D(64, 32).EncodeToPNG() : null;
				ctx.Response.StatusCode = body == null ? 404 : 200;
				if (body != null) ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}
		catch (Exception) { }
	}

	/// <summary>
	/// For example, Descriptor(1, "fox") gives
	/// {"Version":1,"games":[{"name":"fox","icon":"fox.png","pkg":"talking.toy.fox"}]}.
	/// </summary>
	static string Descriptor(int version, params string[] games) { return "{\"Version\":" + version + ",\"games\":[" + string.Join(",", games.Select(g => "{\"name\":\"" + g + "\",\"icon\":\"" + g + ".png\",\"pkg\":\"talking.toy." + g + "\"}")) + "]}"; }

	CrossPromoController Promo()
	{
		return Make.Thing<CrossPromoController>(c =>
		{
			c.DescriptorUrl = url + "adsFull.json"; c.ImageUrl = url + "image/";
			c.PromoButton = Make.Panel("PromoButton"); c.PromoWindow = Make.Panel("PromoWindow");
			c.PromoImage = Make.Thing<Image>(); c.PlayBtn = Make.Thing<Button>();
		});
	}
	/// <summary>
	/// Polls for up to 20 real seconds. Each loop sleeps 5 ms and steps 0.1 s of game time, and the
	/// test fails with "timed out" if the deadline passes.
	/// </summary>
	static void Until(Func<bool> done)
	{
		var end = DateTime.Now.AddSeconds(20);
		while (!done()) { Assert.True(DateTime.Now < end, "timed out"); Thread.Sleep(5); Host.Step(0.1f); }
	}

	[Fact]
	public void Promo_downloads_and_caches_then_a_newer_descriptor_replaces_the_cache()
	{
		var ads = Make.Ads();
		descriptor = Descriptor(1, "fox", "lion");
		var promo = Promo();
		Until(() => promo.PromoButton.activeSelf);
		Assert.Contains("\"Version\":1", File.ReadAllText(Utils.GetSettingsFilePath()));
		Assert.True(File.Exists(Utils.GetImagePath("fox.png")));

		promo.ShowPromoWindow();
		Assert.True(promo.PromoWindow.activeSelf);
		Assert.Equal(64, promo.PromoImage.sprite.texture.width);
		Assert.False(ads.BannerShown);
		// The first play opens the first game and stores 1 as the next index.
		promo.PlayBtn.onClick.Invoke();
		Assert.Equal("market://details?id=talking.toy.fox", Host.OpenedUrls.Last());
		Assert.Equal(1, PlayerPrefs.GetInt("AdsFullIndex"));
		// Right after a show, CanShowAds(12) is false.
		Assert.False(promo.CanShowAds(12));
		promo.HidePromoWindow();
		Assert.False(promo.PromoWindow.activeSelf);
		Assert.True(ads.BannerShown);
		// Hiding the window records the current Time.time as the more-close time.
		Assert.Equal(Time.time, PlayerPrefsKey.MoreCloseTime);

		// A later launch, a day on, half a day after the promo showed: the statics start afresh.
		CrossPromoController Relaunch()
		{
			// Destroying the old controller and then stepping lets the destruction take effect
			// before the replacement is built.
			UnityEngine.Object.Destroy(promo.gameObject);
			Host.Step();
			// The static flag survives across instances, so it is cleared by reflection to make
			// the new controller check for updates again.
			typeof(CrossPromoController).GetField("_updatesChecked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			PlayerPrefs.SetString("AdsLastShowed", DateTime.Now.AddHours(-13).Ticks.ToString());
			return Promo();
		}
		// A stored check day of yesterday triggers a descriptor fetch. Version 2 replaces the
		// cached file and removes the old icons.
		PlayerPrefs.SetInt("UpdateAdsFullTime", DateTime.Now.DayOfYear - 1);
		descriptor = Descriptor(2, "panda", "bear");
		promo = Relaunch();
		Until(() => File.ReadAllText(Utils.GetSettingsFilePath()).Contains("\"Version\":2") && promo.PromoButton.activeSelf && File.Exists(Utils.GetImagePath("bear.png")));
		Assert.False(File.Exists(Utils.GetImagePath("fox.png")));
		Assert.False(File.Exists(Utils.GetImagePath("lion.png")));
		promo.ShowPromoWindow();
		promo.PlayBtn.onClick.Invoke();
		// The stored index of 1 carries over, so the new list starts at its second game.
		Assert.Equal("market://details?id=talking.toy.bear", Host.OpenedUrls.Last());
		// The list goes round on the cached descriptor: panda, then bear again.
		foreach (var next in new[] { "panda", "bear" })
		{
			promo = Relaunch();
			Until(() => promo.PromoButton.activeSelf);
			promo.ShowPromoWindow();
			promo.PlayBtn.onClick.Invoke();
			Assert.Equal("market://details?id=talking.toy." + next, Host.OpenedUrls.Last());
		}
		// A check stored late last year is on another day than today, so the descriptor is checked.
		PlayerPrefs.SetInt("UpdateAdsFullTime", DateTime.Now.DayOfYear + 1);
		descriptor = Descriptor(3, "owl");
		promo = Relaunch();
		Until(() => File.ReadAllText(Utils.GetSettingsFilePath()).Contains("\"Version\":3"));
	}

	[Fact]
	public void A_descriptor_with_no_games_shows_no_promo()
	{
		descriptor = Descriptor(1);
		var promo = Promo();
		// The empty descriptor is still written to disk, yet after half a second the button stays
		// hidden.
		Until(() => Utils.ConfigFileExists());
		Host.Run(0.5f);
		Assert.False(promo.PromoButton.activeSelf);
	}

	[Fact]
	public void The_home_screen_opens_the_promo_from_the_second_launch_on()
	{
		// The descriptor and an 8x8 icon are written beforehand, so the button shows after one
		// step with no download.
		File.WriteAllText(Utils.GetSettingsFilePath(), Descriptor(1, "fox"));
		File.WriteAllBytes(Utils.GetImagePath("fox.png"), new Texture2D(8, 8).EncodeToPNG());
		var promo = Promo();
		Host.Step();
		Assert.True(promo.PromoButton.activeSelf);
		// FirstLoadMore set to 1 marks a later launch. With IsShowNetMore off, the new home screen
		// opens the promo window on its first step.
		PlayerPrefs.SetInt("FirstLoadMore", 1);
		PlayerPrefsKey.IsShowNetMore = false;
		Make.Thing<UIOutDoor>();
		Host.Step();
		Assert.True(promo.PromoWindow.activeSelf);
	}
}
