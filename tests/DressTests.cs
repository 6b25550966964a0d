/*
 * Checks the dressing rooms and the play-scene dressers. Each test builds its components with Make
 * helpers, steps the host so they start, then presses their buttons and checks worn materials,
 * visible panels, saved PlayerPrefs and the coin balance. The balance reads 50 after Host.Reset,
 * and prices are traced from that figure. Shared helpers make lists of inactive panels and labels,
 * and read which panels are active.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class DressTests
{
	public DressTests() { Host.Reset(); }

	/// <summary>
	/// Panels are named State0, State1 and so on and start inactive unless active is set.
	/// </summary>
	static List<GameObject> Panels(int n, bool active = false) { return Enumerable.Range(0, n).Select(i => Make.Panel("State" + i, active)).ToList(); }
	static List<UILabel> Labels(int n) { return Enumerable.Range(0, n).Select(i => Make.Thing<UILabel>()).ToList(); }
	static bool[] Active(IEnumerable<GameObject> gos) { return gos.Select(g => g.activeSelf).ToArray(); }

	/// <summary>
	/// Two parrots, one room. Tapping ParrotOne moves the camera to Camerapos1 and opens the skin
	/// list for that parrot. Skin buttons buy when the price is affordable, open the no-coin panel
	/// when it is not, and wear skins that are owned or free.
	/// </summary>
	[Fact]
	public void Parrot_room_dresses_both_parrots_and_buys_or_wears_skins_from_a_tap()
	{
		var ads = Make.Ads();
		var guide = Make.Path(new GameObject("UI Root"), "Panel_Main/LabelGuide").AddComponent<UILabel>();
		var cam = Make.Thing<Camera>(c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 1, -10); });
		// Colliders named ParrotOne and ParrotTwo sit at x = -2 and x = 2, the spots the pointer
		// later clicks on.
		foreach (var (name, x) in new[] { ("ParrotOne", -2f), ("ParrotTwo", 2f) }) Make.Thing<BoxCollider>(b => b.transform.position = new Vector3(x, 1, 0), name);
		// The second parrot has Skin2 saved, so it wears the Red set at start while the first
		// keeps its default Skin1.
		PlayerPrefs.SetString("ParrotSkinTwo", "Skin2");
		var room = Make.Thing<DressControl>(d =>
		{
			d.DressSet = new[] { (0, "Green", "Skin1"), (30, "Red", "Skin2"), (100, "Gold", "Skin3") }
				.Select(x => new DressMaterials { Price = x.Item1, MaterialName = x.Item2, SaveName = x.Item3, Body = Make.Mat(x.Item3 + "/Body"), Tail = Make.Mat(x.Item3 + "/Tail"), Wings = Make.Mat(x.Item3 + "/Wings") }).ToList();
			d.Players = new[] { "ParrotSkinOne", "ParrotSkinTwo" }.Select(n => new PlayerMaterials { PlayerName = n, DefaultSkinName = "Skin1", Body = Make.Skin(), Tail = Make.Skin(), Wings = Make.Skin() }).ToList();
			d.CurrentCamera = cam.transform; d.CameraDefaultPos = Make.At(0, 1, -10); d.Camerapos1 = Make.At(-2, 1, -4); d.Camerapos2 = Make.At(2, 1, -4);
			d.Panel_Select = Make.Panel("Select"); d.Panel_NoCoin = Make.Panel("NoCoin"); d.BackButton = Make.Panel("Back");
			d.GuideLabel = Make.Panel("GuideLabel", true); d.GuideTouch = Make.Panel("GuideTouch");
			d.SelectState = Panels(3); d.BuyState = Panels(3);
			d.CoinLabel = Make.Thing<UILabel>(); d.DressNameLabel = Make.Thing<UILabel>();
			d.AudioSet = d.gameObject.AddComponent<AudioSource>(); d.ClickClip = AudioClip.Create("click", 10, 1, 100, false); d.BuyClip = AudioClip.Create("buy", 10, 1, 100, false);
		});
		Host.Step();
		Assert.Equal("点击一只鹦鹉，选择想要装扮的那一只", guide.text);
		Assert.Same(room.DressSet[0].Body, room.Players[0].Body.material);
		Assert.Same(room.DressSet[1].Wings, room.Players[1].Wings.material);
		Assert.Equal("50", room.CoinLabel.text);
		// The touch hint is expected after about two seconds of idling.
		Host.Run(2.1f);
		Assert.True(room.GuideTouch.activeSelf);

		Host.Pointer(cam.WorldToScreenPoint(new Vector3(-2, 1, 0)));
		Host.Press(KeyCode.Mouse0);
		Host.Run(0.6f);
		Assert.Equal(new Vector3(-2, 1, -4), cam.transform.position);
		Assert.True(room.Panel_Select.activeSelf && room.BackButton.activeSelf);
		Assert.False(room.GuideTouch.activeSelf || room.GuideLabel.activeSelf);
		Assert.Equal(new[] { true, false, false }, Active(room.SelectState));
		// Skin1 is free and worn, so it shows as selected. Red and Gold are neither owned nor
		// free, so they show buy states.
		Assert.Equal(new[] { false, true, true }, Active(room.BuyState));

		// Red costs 30: 50 - 30 = 20. The skin is saved under the parrot's PlayerName, and only
		// Gold is left to buy.
		room.ClickButton("1");
		Assert.Equal(20, PlayerPrefsKey.GetGameCoins());
		Assert.Equal("20", room.CoinLabel.text);
		Assert.Equal("Skin2", PlayerPrefs.GetString("ParrotSkinOne"));
		Assert.Same(room.DressSet[1].Tail, room.Players[0].Tail.material);
		Assert.Equal("Red", room.DressNameLabel.text);
		Assert.Equal(new[] { false, false, true }, Active(room.BuyState));
		// Gold costs 100, more than the 20 left, so the no-coin panel opens and the balance is
		// unchanged.
		room.ClickButton("2");
		Assert.True(room.Panel_NoCoin.activeSelf);
		Assert.Equal(20, PlayerPrefsKey.GetGameCoins());
		room.CloseAddCoin();
		room.ClickButton("0");
		Assert.Equal("Skin1", PlayerPrefs.GetString("ParrotSkinOne"));
		Assert.Equal(20, PlayerPrefsKey.GetGameCoins());

		room.WatchAds();
		Assert.Equal("u3dToJava_msg:200", gmTerminator.gm.sentToAndroid.Last());
		// The reward call adds 20, taking the label from 20 to 40.
		room.getWatchadsCons();
		Assert.Equal("40", room.CoinLabel.text);
		room.ClickHideSelect();
		Host.Run(0.6f);
		Assert.Equal(new Vector3(0, 1, -10), cam.transform.position);
		Assert.False(room.Panel_Select.activeSelf);

		// With an interstitial ready, going home shows it once and still loads GameScene.
		ads.IsInterstitialReady = true;
		ToyScreenTests.Next(2, 0);
		room.ClickBackToHome();
		Assert.Equal(1, ads.InterstitialsShown);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
		// With no ad manager, back still goes home.
		Object.Destroy(ads.gameObject); MobileAdsManager.Instance = null; Host.Step(); Host.LoadedScenes.Clear();
		ToyScreenTests.Next(2, 0);
		room.ClickBackToHome();
		Assert.Equal(new[] { "GameScene" }, Host.LoadedScenes);
	}

	/// <summary>
	/// The saved Skin2 is marked bought through HaveBuySkin2. With SkinRenderIndex 1, only material
	/// slot 1 is swapped, and the second eye takes the eye material with the same number.
	/// </summary>
	[Fact]
	public void Single_pet_shop_wears_the_whole_material_or_one_slot_and_saves_it_by_name_and_path()
	{
		PlayerPrefs.SetString("MouseSkin", "Skin2"); PlayerPrefs.SetInt("HaveBuySkin2", 1);
		var body = Make.Skin(2);
		var first = Make.Mat("Mouse/Base");
		// Slot 0 holds a base material that is not a skin. It lets the test check that only slot 1
		// changes.
		body.sharedMaterials = new[] { first, Make.Mat("Mouse/Skin_1") };
		var eyes = new[] { Make.Thing<MeshRenderer>(), Make.Thing<MeshRenderer>() };
		var shop = Make.Thing<DressControl2>(d =>
		{
			// Material paths are 1-based: index 1 (Skin2) loads Mouse/Skin_2.
			d.DressSet = new[] { (0, "Skin"), (40, "Skin2"), (40, "Skin3") }.Select((x, i) => new MouseDressMaterials { Price = x.Item1, SaveName = x.Item2, MaterialPath = "Mouse/Skin_" + (i + 1) }).ToList();
			d.PlayerRender = body; d.SkinRenderIndex = 1; d.EyeRender = eyes; d.OtherRender = new[] { Make.Skin() }; d.PlayerName = "MouseSkin";
			d.Panel_Select = Make.Panel("Select"); d.Panel_NoCoin = Make.Panel("NoCoin");
			d.SelectState = Panels(3); d.BuyState = Panels(3); d.BuyPrice = Labels(3);
			d.CoinLabel = Make.Thing<UILabel>(); d.AudioSet = d.gameObject.AddComponent<AudioSource>();
		});
		Host.Step();
		Assert.Equal(new[] { "0", "40", "40" }, shop.BuyPrice.Select(l => l.text));
		Assert.True(shop.Panel_Select.activeSelf);
		Assert.Same(Make.Mat("Mouse/Skin_2"), body.materials[1]);
		Assert.Same(Make.Mat("Eye/Eye_2"), eyes[1].material);
		Assert.Equal(new[] { false, true, false }, Active(shop.SelectState));
		Assert.Equal(new[] { false, false, true }, Active(shop.BuyState));

		// Skin3 costs 40: 50 - 40 = 10. Reading body.materials gives slot 0 as an instance copy
		// named with the (Instance) suffix. The name, path and index 2 are saved under keys built
		// from PlayerName.
		shop.ClickButton("2");
		Assert.Equal(10, PlayerPrefsKey.GetGameCoins());
		Assert.Same(Make.Mat("Mouse/Skin_3"), body.materials[1]);
		Assert.Equal(first.name + " (Instance)", body.materials[0].name);
		Assert.Same(Make.Mat("Mouse/Skin_3"), shop.OtherRender[0].material);
		Assert.Equal("Skin3", PlayerPrefs.GetString("MouseSkin"));
		Assert.Equal("Mouse/Skin_3", PlayerPrefs.GetString("MouseSkinPath"));
		Assert.Equal(2, PlayerPrefs.GetInt("MouseSkinType"));

		// With SkinRenderIndex set to -1, the whole material is swapped instead of one slot.
		shop.SkinRenderIndex = -1;
		shop.ClickButton("0");
		Assert.Same(Make.Mat("Mouse/Skin_1"), body.material);
		Assert.Equal("Skin", PlayerPrefs.GetString("MouseSkin"));
	}

	/// <summary>
	/// Materials are named Three_player_dress with both parts 1-based. Buying a character resets
	/// the saved dress index to 1, and the play-scene dresser loads the same name under PathSet.
	/// </summary>
	[Fact]
	public void Multi_type_room_buys_a_character_and_an_outfit_and_the_play_scene_wears_them()
	{
		// 50 + 100 = 150 coins. Dress 3 costs 30, leaving 120. Character 3 costs 200, so it opens
		// the no-coin panel, and character 2 costs 60, leaving 60.
		PlayerPrefsKey.AddGameCoins(100);
		ButtonState Buttons(int n) { return new ButtonState { SelectState = Panels(n), BuyState = Panels(n, true), BuyPrice = Labels(n) }; }
		var room = Make.Thing<DressControl3>(d =>
		{
			d.PlayerRender = Make.Skin(); d.OtherRender = new[] { Make.Skin() }; d.Dresses = Panels(3).ToArray();
			d.PlayerPrice = new[] { 0, 60, 200 }; d.DressPrice = new[] { 0, 30, 30 }; d.PlayerName = "ThreePlayer"; d.SaveName = "Three";
			d.Panel_Types = Make.Panel("Types", true); d.Panel_Select = Make.Panel("Select"); d.Panel_NoCoin = Make.Panel("NoCoin");
			d.PlayerButtonState = Enumerable.Range(0, 3).Select(i => Buttons(1)).ToList();
			d.DressButtonState = Enumerable.Range(0, 3).Select(i => Buttons(3)).ToList();
			d.CoinLabel = Make.Thing<UILabel>(); d.AudioSet = d.gameObject.AddComponent<AudioSource>();
		});
		Host.Step();
		Assert.Equal("60", room.PlayerButtonState[1].BuyPrice[0].text);
		Assert.Equal("30", room.DressButtonState[2].BuyPrice[2].text);
		Assert.Same(Make.Mat("Three_1_1"), room.PlayerRender.material);
		Assert.False(room.PlayerButtonState[0].BuyState[0].activeSelf);
		Assert.True(room.PlayerButtonState[0].SelectState[0].activeSelf);

		room.ShowDress();
		Assert.False(room.Panel_Types.activeSelf);
		Assert.Equal(new[] { true, false, false }, Active(room.Dresses));
		room.ClickButton("3");
		Assert.Equal(120, PlayerPrefsKey.GetGameCoins());
		Assert.Same(Make.Mat("Three_1_3"), room.OtherRender[0].material);
		Assert.Equal(3, PlayerPrefs.GetInt("ThreePlayerDressIndex"));
		Assert.True(room.DressButtonState[0].SelectState[2].activeSelf);
		room.HideDress();
		room.SelectPlayerType("2");
		Assert.True(room.Panel_NoCoin.activeSelf);
		room.SelectPlayerType("1");
		Assert.Equal(60, PlayerPrefsKey.GetGameCoins());
		Assert.Same(Make.Mat("Three_2_1"), room.PlayerRender.material);
		Assert.Equal(1, PlayerPrefs.GetInt("ThreePlayer"));
		Assert.Equal(1, PlayerPrefs.GetInt("ThreePlayerDressIndex"));
		Assert.True(room.PlayerButtonState[1].SelectState[0].activeSelf);
		Assert.False(room.PlayerButtonState[1].BuyState[0].activeSelf);

		var body = Make.Skin();
		Make.Thing<DressInitThreeEle>(d => { d.Body = body; d.PlayerSaveName = "ThreePlayer"; d.PlayerName = "Three"; d.PathSet = "Materials"; d.PlayerType = PlayerAniController.PlayerType.ThreeGiraffe; });
		Host.Step();
		Assert.Same(Make.Mat("Materials/Three_2_1"), body.material);
	}

	/// <summary>
	/// Character 2 is saved, the lion mane state is 1 (hidden) and the elephant hair state is 0
	/// (first style). SelectDress opens the dress set indexed by the DressControl3's PlayerType, 2.
	/// </summary>
	[Fact]
	public void The_character_picker_shows_the_saved_character_and_hair_and_opens_its_dresses()
	{
		PlayerPrefs.SetInt("CurrentPlayer", 2); PlayerPrefs.SetInt("LionHairState", 1); PlayerPrefs.SetInt("ElephantHairState", 0);
		var dress = Make.Thing<DressControl3>(d => { d.enabled = false; d.Dresses = Panels(3).ToArray(); d.Panel_Types = Make.Panel("Types", true); d.PlayerType = 2;
			d.DressButtonState = Enumerable.Range(0, 3).Select(i => new ButtonState { SelectState = Panels(1), BuyState = Panels(1), BuyPrice = Labels(1) }).ToList(); d.DressPrice = new[] { 0 }; });
		var picker = Make.Thing<UIChangePlayer>(p =>
		{
			p.Players = Panels(3).ToArray(); p.SelectPanels = Panels(3).ToArray(); p.SelectToggles = Panels(3).ToArray();
			p.ButtonBack = Make.Panel("Back"); p.SelectButtons = Make.Panel("Buttons", true);
			p.LionHair = Make.Panel("Mane", true); p.ElephantHair = Panels(3).ToArray(); p.DressControl = new[] { dress, dress, dress };
		});
		Host.Step();
		Assert.Equal(new[] { false, false, true }, Active(picker.Players));
		Assert.True(picker.SelectPanels[2].activeSelf && picker.SelectToggles[2].activeSelf);
		Assert.False(picker.LionHair.activeSelf);
		Assert.Equal(new[] { true, false, false }, Active(picker.ElephantHair));
		picker.SelectDress();
		Assert.True(dress.Dresses[2].activeSelf && picker.ButtonBack.activeSelf && !picker.SelectButtons.activeSelf);
		picker.HideDress();
		Assert.True(dress.Panel_Types.activeSelf && picker.SelectButtons.activeSelf);
		picker.SelectPlayer("0");
		Assert.Equal(new[] { true, false, false }, Active(picker.Players));
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentPlayer"));
		picker.SetLionHair("0");
		Assert.True(picker.LionHair.activeSelf);
		picker.SetElephantHair("2");
		Assert.Equal(2, PlayerPrefs.GetInt("ElephantHairState"));

		// In the play scene, the saved character comes up and the camera or its buttons follow it.
		var animals = Panels(3).ToArray();
		var vcam = Make.Thing<CinemachineVirtualCamera>();
		var transposer = Make.Path(vcam.gameObject, "cm").AddComponent<CinemachineTransposer>();
		var composer = transposer.gameObject.AddComponent<CinemachineComposer>();
		// Character 0 was saved just above. With IsMove set, the virtual camera follows and looks
		// at that animal with the offsets shown, checked with no Host.Step in between.
		Make.Thing<UIInitPlayers>(u => { u.Animlas = animals; u.IsMove = true; });
		Assert.True(animals[0].activeSelf);
		Assert.Same(animals[0].transform, vcam.Follow);
		Assert.Same(animals[0].transform, vcam.LookAt);
		Assert.Equal(new Vector3(0, 1.3f, -4), transposer.m_FollowOffset);
		Assert.Equal(new Vector3(0, 0.8f, 0), composer.m_TrackedObjectOffset);
		// The buttons are reached by this path, and they are turned on when character 2 is the
		// saved one.
		var buttons = Make.Path(new GameObject("UIReplace"), "UI Root/Panel_Main/EleButtons");
		buttons.SetActive(false);
		PlayerPrefs.SetInt("CurrentPlayer", 2);
		Make.Thing<UIInitPlayers>(u => u.Animlas = animals);
		Assert.True(buttons.activeSelf && animals[2].activeSelf);

		var mane = Make.Panel("Mane", true);
		PlayerPrefs.SetInt("LionHairState", 1);
		Make.Thing<DressInitThreeEle>(d => { d.Body = Make.Skin(); d.LionMane = mane; d.PlayerType = PlayerAniController.PlayerType.ThreeLion; });
		var hair = Panels(3).ToArray();
		Make.Thing<DressInitThreeEle>(d => { d.Body = Make.Skin(); d.ElephantHair = hair; d.PlayerType = PlayerAniController.PlayerType.ThreeElephant; });
		Host.Step();
		Assert.False(mane.activeSelf);
		Assert.Equal(new[] { false, false, true }, Active(hair));
	}

	/// <summary>
	/// Each suit i wears every part's material as its path followed by i + 1, and showScarf decides
	/// whether the scarf is shown. Suit 1 costs 40: 50 - 40 = 10, and it is saved as
	/// CurrentGirlIndex.
	/// </summary>
	[Fact]
	public void Girl_suits_are_bought_and_worn_part_by_part_and_worn_again_outside_the_store()
	{
		string[] parts = { "EarRing", "Eyes", "Hair1", "Hair2", "Pants", "Shoes", "Top", "Scarf" };
		DressControlGirl Girl(bool store) => Make.Thing<DressControlGirl>(d =>
		{
			d.InStoreScene = store; d.Price = new[] { 0, 40 };
			d.DressSet = new GirlDressSuit { MaterialPath = parts.Select(p => "Girl/" + p).ToArray(), showScarf = new[] { true, false } };
			d.EarRing = Make.Skin(); d.Eyes = Make.Skin(); d.Hair1 = Make.Skin(); d.Hair2 = Make.Skin(); d.Pants = Make.Skin(); d.Shoes = Make.Skin(); d.Top = Make.Skin(); d.scarfObj = Make.Skin();
			d.Panel_Select = Make.Panel("Select"); d.Panel_NoCoin = Make.Panel("NoCoin");
			d.SelectState = Panels(2); d.BuyState = Panels(2); d.BuyPrice = Labels(2); d.CoinLabel = Make.Thing<UILabel>(); d.AudioSet = d.gameObject.AddComponent<AudioSource>();
		});
		var store = Girl(true);
		Host.Step();
		Assert.Equal("40", store.BuyPrice[1].text);
		Assert.Same(Make.Mat("Girl/Top1"), store.Top.material);
		Assert.True(store.scarfObj.gameObject.activeSelf);
		Assert.Equal(new[] { true, false }, Active(store.SelectState));
		store.ClickButton("1");
		Assert.Equal(10, PlayerPrefsKey.GetGameCoins());
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentGirlIndex"));
		Assert.Same(Make.Mat("Girl/Shoes2"), store.Shoes.material);
		Assert.Same(Make.Mat("Girl/EarRing2"), store.EarRing.material);
		Assert.False(store.scarfObj.gameObject.activeSelf);
		Assert.Equal(new[] { false, false }, Active(store.BuyState));

		// Outside the store the saved suit 1 is worn, so Hair2 takes Girl/Hair22, and the
		// selection panel stays hidden.
		var play = Girl(false);
		Host.Step();
		Assert.Same(Make.Mat("Girl/Hair2" + "2"), play.Hair2.material);
		Assert.False(play.Panel_Select.activeSelf);
	}

	/// <summary>
	/// Each pet type loads from its own saved key. The mouse path also gives Eye_3-style eye
	/// numbers, and the fox path Fox/Skin_4 gives Eye/Eye_4. The giraffe body has two slots, so
	/// only slot 1 gets the skin. A Default pet wears PlayerSkin1, and the stored hat flag 1 shows
	/// the hat.
	/// </summary>
	[Fact]
	public void Play_scenes_dress_each_pet_type_from_what_was_saved()
	{
		PlayerPrefs.SetString("MouseSkinPath", "Mouse/Skin_3");
		PlayerPrefs.SetString("ParrotSkinOne", "Skin2");
		PlayerPrefs.SetString("FoxSkinPath", "Fox/Skin_4");
		PlayerPrefs.SetString("GiraffeSkinPath", "Giraffe/Skin_2");
		PlayerPrefs.SetInt("ChristmasHat", 1);
		DressInit Init(PlayerAniController.PlayerType type, string name, int slots = 1, GameObject hat = null) => Make.Thing<DressInit>(d =>
		{
			d.PlayerType = type; d.PlayerName = name; d.Body = Make.Skin(slots); d.Tail = Make.Skin(); d.Wings = Make.Skin(); d.christmasHat = hat;
			d.RenderEyes = new[] { Make.Thing<MeshRenderer>(), Make.Thing<MeshRenderer>() };
		});
		var hat = Make.Panel("Hat");
		var mouse = Init(PlayerAniController.PlayerType.Mouse, "MouseSkin", hat: hat);
		var other = Init(PlayerAniController.PlayerType.Default, "None");
		var parrot = Init(PlayerAniController.PlayerType.ParrotCouple, "ParrotSkinOne");
		var fox = Init(PlayerAniController.PlayerType.Fox, "FoxSkin");
		var giraffe = Init(PlayerAniController.PlayerType.Giraffe, "GiraffeSkin", 2);
		Host.Step();
		Assert.Same(Make.Mat("Mouse/Skin_3"), mouse.Body.material);
		Assert.True(hat.activeSelf);
		Assert.Same(Make.Mat("PlayerSkin1"), other.Body.material);
		Assert.Same(Make.Mat("Skin2/Wings"), parrot.Wings.material);
		Assert.Same(Make.Mat("Skin2/Tail"), parrot.Tail.material);
		Assert.Same(Make.Mat("Eye/Eye_4"), fox.RenderEyes[1].material);
		Assert.Same(Make.Mat("Giraffe/Skin_2"), giraffe.Body.materials[1]);
		Assert.Equal(21, (int)PlayerAniController.PlayerType.Default);
	}

	/// <summary>
	/// The coin label follows balance changes without a host step. A rewarded video that is not
	/// ready or that is skipped pays nothing. A finished one pays 20: 35 + 20 = 55.
	/// </summary>
	[Fact]
	public void Dress_screen_keeps_the_coins_current_pays_for_videos_and_goes_home_through_an_ad()
	{
		var ads = Make.Ads();
		var screen = Make.Thing<UIDress>(u => { u.CoinLabel = Make.Thing<UILabel>(); u.Panel_NoCoin = Make.Panel("NoCoin"); u.AudioSet = u.gameObject.AddComponent<AudioSource>(); });
		Host.Step();
		Assert.Equal("50", screen.CoinLabel.text);
		PlayerPrefsKey.AddGameCoins(-15);
		Assert.Equal("35", screen.CoinLabel.text);
		screen.ClickAddCoin();
		Assert.True(screen.Panel_NoCoin.activeSelf);
		screen.WatchAds();
		Assert.Equal(35, PlayerPrefsKey.GetGameCoins());
		Advertisement.SetReady("rewardedVideo", ShowResult.Skipped);
		screen.WatchAds();
		Assert.Equal(35, PlayerPrefsKey.GetGameCoins());
		Advertisement.SetReady("rewardedVideo", ShowResult.Finished);
		screen.WatchAds();
		Assert.Equal("55", screen.CoinLabel.text);
		screen.CloseAddCoin();
		Assert.False(screen.Panel_NoCoin.activeSelf);

		// Re-enabling the group resets every button to ButtonDown and disables the animators it
		// has. A null animator entry is tolerated.
		var group = Make.Thing<UIDressButton>(b => { b.Buttons = new[] { Make.Thing<UIButton>(), Make.Thing<UIButton>() }; b.ButtonsAni = new[] { Make.Thing<Animator>(), null }; });
		group.Buttons[0].normalSprite = "ButtonUp";
		group.gameObject.SetActive(false); group.gameObject.SetActive(true);
		Assert.All(group.Buttons, b => Assert.Equal("ButtonDown", b.normalSprite));
		Assert.False(group.ButtonsAni[0].enabled);

		// With a video ad ready, going home shows the video placement after the two rewarded
		// attempts.
		ads.IsVideoAdReady = true;
		Advertisement.SetReady("video", ShowResult.Finished);
		ToyScreenTests.Next(2, 1);
		screen.ClickBackToHome();
		Assert.Equal(new[] { "rewardedVideo", "rewardedVideo", "video" }, Advertisement.Shown);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
	}
}
