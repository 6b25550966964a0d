/*
 * Checks the dress-up shops: the girl's slot-based wardrobe (a Swapper driven through
 * UIDressGirl), the clown's whole-outfit shop, the part pickers built from
 * ReplacFurnitureReaction, and the dressed clown's loader. Local builders create clothing slots,
 * furniture data and pickers in memory. Each material or prefab is named by a Resources path, so
 * assertions can compare against Make.Mat or against clone names. Each test then clicks through
 * the UI methods and checks the saved PlayerPrefs keys, the coin balance, which panels are active,
 * the worn materials and the spawned children.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class WardrobeTests
{
	public WardrobeTests() { Host.Reset(); }

	/// <summary>
	/// Builds one clothing item: a single skinned renderer whose object is the item, no extra
	/// objects, and one entry per (name, price) pair, with its material loaded from Girl/ plus the
	/// name.
	/// </summary>
	static ClothItem Item(params (string name, int price)[] infos)
	{
		var r = Make.Skin(1);
		return new ClothItem { obj = r.gameObject, objs = new GameObject[0], renderer = r, clothInfos = infos.Select(i => new ClothInfo { clothName = i.name, price = i.price, material = Make.Mat("Girl/" + i.name) }).ToArray() };
	}
	/// <summary>
	/// allNum counts every entry across all items, for example 3 for the hat slot with Hat1, Hat2
	/// and Cap; hide lists the indexes of slots that this slot's clothes take off.
	/// </summary>
	static ClothSystem Slot(string name, bool shown, int[] hide, params ClothItem[] items) { return new ClothSystem { name = name, defaultShow = shown, clothItems = items, allNum = items.Sum(i => i.clothInfos.Length), hideCloth = hide, showCloth = new int[0] }; }

	Swapper Wardrobe(UIDressGirl ui, ClothSystem[] cloths)
	{
		// Each call makes a new Swapper on the same UI, which is how the test reloads the saved
		// choices.
		return Make.Thing<Swapper>(s => { s.Cloths = cloths; s.SavePath = "Girl"; s.SelectSet = ui; s.ShowLabel = Make.Thing<UILabel>(); s.CoinLabel = Make.Thing<UILabel>(); s.ConfirmButton = Make.Panel("Confirm"); s.BuyButton = Make.Panel("Buy"); });
	}

	[Fact]
	public void Girl_wardrobe_previews_buys_wears_and_takes_off_clothes_slot_by_slot()
	{
		var ads = Make.Ads();
		var ui = Make.Thing<UIDressGirl>(u => { u.CoinLabel = Make.Thing<UILabel>(); u.Panel_NoCoin = Make.Panel("NoCoin"); u.ClothesPanel = Make.Panel("Clothes", true); u.usl = Make.Thing<UISlider>(); u.usp = Make.Thing<UISprite>(); u.AudioSet = u.gameObject.AddComponent<AudioSource>(); });
		// Declared as a local function, so the later reload gets fresh slots with the same layout.
		ClothSystem[] Cloths() => new[]
		{
			Slot("Hat", false, new int[0], Item(("Hat1", 0), ("Hat2", 30)), Item(("Cap", 0))),
			Slot("Hair", true, new int[0], Item(("HairA", 0), ("HairB", 40))),
			Slot("Dress", true, new[] { 3 }, Item(("Dress", 0))),
			Slot("Pants", true, new int[0], Item(("Pants", 0))),
		};
		var cloths = Cloths();
		var swapper = Wardrobe(ui, cloths);
		ui.playerSwapper = swapper;
		Host.Step();
		// After waking, the hat slot (hidden by default) is saved as -1 and the hair slot as entry
		// 0; no hat object shows, and the hair renderer wears HairA.
		Assert.Equal(-1, PlayerPrefs.GetInt("GirlHat"));
		Assert.Equal(0, PlayerPrefs.GetInt("GirlHair"));
		Assert.False(cloths[0].clothItems[0].obj.activeSelf || cloths[0].clothItems[1].obj.activeSelf);
		Assert.Same(Make.Mat("Girl/HairA"), cloths[1].clothItems[0].renderer.material);
		Assert.False(ui.ClothesPanel.activeSelf);

		// Opening slot 0 previews its first entry; a free entry shows Confirm, and a priced entry
		// shows Buy with its price.
		ui.ClickClothes("0");
		Assert.True(ui.ClothesPanel.activeSelf);
		Assert.Equal("Cancel-Cloakroom", ui.usp.spriteName);
		Assert.Equal("Hat1", swapper.ShowLabel.text);
		Assert.True(swapper.ConfirmButton.activeSelf);
		// Entries run across the slot's items in order. Hat1 and Hat2 share the first item, one
		// renderer whose material changes. Cap is on the second item, whose object replaces the
		// first. Next after Cap wraps to Hat1, and Previous twice goes Hat1, Cap, Hat2.
		ui.ChangeNext();
		Assert.Equal("30", swapper.CoinLabel.text);
		Assert.True(swapper.BuyButton.activeSelf);
		Assert.Same(Make.Mat("Girl/Hat2"), cloths[0].clothItems[0].renderer.material);
		ui.ChangeNext();
		Assert.Equal("Cap", swapper.ShowLabel.text);
		Assert.True(cloths[0].clothItems[1].obj.activeSelf);
		Assert.False(cloths[0].clothItems[0].obj.activeSelf);
		ui.ChangeNext();
		Assert.Equal("Hat1", swapper.ShowLabel.text);
		ui.ChangePrevious(); ui.ChangePrevious();
		Assert.Equal("Hat2", swapper.ShowLabel.text);
		// Buying takes off the 30 price, leaving 20, saves entry 1 and swaps Buy for Confirm.
		ui.ClickBuy();
		Assert.Equal(20, PlayerPrefsKey.GetGameCoins());
		Assert.Equal("20", ui.CoinLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("GirlHat"));
		Assert.True(swapper.ConfirmButton.activeSelf);
		// Confirm toggles: the first press puts the hat on, and the second takes it off and saves
		// -1.
		ui.ClickConfirm();
		Assert.Equal("Confirm-Cloakroom", ui.usp.spriteName);
		ui.ClickConfirm();
		Assert.Equal(-1, PlayerPrefs.GetInt("GirlHat"));

		// HairB costs 40 against 20 coins, so the no-coin panel shows and the hair stays at entry
		// 0.
		ui.ClickClothes("1");
		ui.ChangeNext();
		ui.ClickBuy();
		Assert.True(ui.Panel_NoCoin.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("GirlHair"));

		// The dress hides the pants; taking it off keeps them, wearing it again takes them off.
		ui.ClickClothes("2");
		// Opening the dress already hides the pants object, because the dress slot lists slot 3 to
		// hide.
		Assert.False(cloths[3].clothItems[0].obj.activeSelf);
		ui.ClickConfirm();
		Assert.Equal(-1, PlayerPrefs.GetInt("GirlDress"));
		Assert.Equal(0, PlayerPrefs.GetInt("GirlPants"));
		ui.ClickConfirm();
		Assert.Equal(0, PlayerPrefs.GetInt("GirlDress"));
		Assert.Equal(-1, PlayerPrefs.GetInt("GirlPants"));

		// The next visit wears what was saved: no hat, the dress, no pants.
		var again = Cloths();
		// The hat slot, saved off, also holds an item with no single object of its own.
		again[0].clothItems = again[0].clothItems.Append(new ClothItem { objs = new GameObject[0], clothInfos = new ClothInfo[0] }).ToArray();
		// The wardrobe reloads from what was saved, including the appended hat item that has no
		// obj and no entries.
		Wardrobe(ui, again);
		Assert.False(again[0].clothItems[0].obj.activeSelf || again[0].clothItems[1].obj.activeSelf);
		Assert.True(again[2].clothItems[0].obj.activeSelf);
		Assert.False(again[3].clothItems[0].obj.activeSelf);

		// A finished rewarded video adds 20 coins, taking 20 to 40.
		Advertisement.SetReady("rewardedVideo", ShowResult.Finished);
		ui.WatchAds();
		Assert.Equal("40", ui.CoinLabel.text);
		ads.IsVideoAdReady = true;
		// The back button draws from Range(0, 2); with the draw seeded to 1 and a video ready, it
		// still ends in GameScene.
		ToyScreenTests.Next(2, 1);
		ui.ClickBackToHome();
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
		// With no ad manager, back still goes home.
		Object.Destroy(ads.gameObject); MobileAdsManager.Instance = null; Host.Step(); Host.LoadedScenes.Clear();
		// LoadedScenes was cleared just before, so one entry shows a single load of GameScene with
		// no ad manager.
		ToyScreenTests.Next(2, 1);
		ui.ClickBackToHome();
		Assert.Equal(new[] { "GameScene" }, Host.LoadedScenes);
	}

	/// <summary>
	/// Builds furniture data whose name and save name are both the save argument; gameobject data
	/// points at Hair/ plus the save name, and material data at Mat/ plus the save name.
	/// </summary>
	static T Data<T>(string save, int price, int level = 0) where T : FurnitureData
	{
		var d = ScriptableObject.CreateInstance<T>();
		d.furniture_name = save; d.furniture_save_name = save; d.furniture_price = price; d.furniture_unlocklevel = level;
		if (d is FurnitureGameObjectData g) g.furniture_gameobj = "Hair/" + save;
		if (d is FurnitureMetialData m) m.furniture_material = "Mat/" + save;
		return d;
	}
	/// <summary>
	/// Wraps one ReplacFurnitureReaction in a ReactionCollection; parents are the objects that the
	/// chosen part is applied to.
	/// </summary>
	static ReactionCollection Picker(ReplacFurnitureReaction.FurnitureType type, GameObject[] parents, params FurnitureData[] datas)
	{
		var r = ScriptableObject.CreateInstance<ReplacFurnitureReaction>();
		r.currentFurnitureType = type; r.replacefurnitureparent = parents; r.furnituredatas = datas;
		return Make.Thing<ReactionCollection>(c => c.reactions = new Reaction[] { r });
	}
	static ReplacFurnitureReaction Of(ReactionCollection c) { return (ReplacFurnitureReaction)c.reactions[0]; }
	/// <summary>
	/// Builds the shared info panel together with the children the test checks it through: a Label
	/// and a SpriteBg under the buy button, and a LabelNum label under the lock.
	/// </summary>
	static UIFurnitureInfo Info()
	{
		return Make.Thing<UIFurnitureInfo>(i =>
		{
			i.panelfurniture = Make.Panel("Panel"); i.label_name = Make.Thing<UILabel>(); i.label_current = Make.Panel("Current");
			i.buttonbuy = Make.Panel("Buy"); Make.Path(i.buttonbuy, "Label").AddComponent<UILabel>(); Make.Path(i.buttonbuy, "SpriteBg");
			i.buttonselect = Make.Panel("Select"); i.buttonlock = Make.Panel("Lock"); Make.Path(i.buttonlock, "LabelNum").AddComponent<UILabel>();
			i.panelgoldnotenough = Make.Panel("NotEnough"); i.panelgoldnotunlock = Make.Panel("NotUnlock"); i.AudioSet = i.gameObject.AddComponent<AudioSource>();
		});
	}

	[Fact]
	public void Clown_shop_buys_and_wears_whole_outfits_and_saves_each_part()
	{
		// Outfit n names each part with n and points it at folder/Part_n; for example, Outfit(2,
		// 40) uses Hair/Hair_2 and Skin/Body_2 and costs 40.
		ClownDressItems Outfit(int n, int price) => new ClownDressItems { Price = price, ItemName = "Clown" + n, ItemSaveName = "ClownSave_" + n,
			HairSaveName = "Hair_" + n, HairPath = "Hair/Hair_" + n, FaceSaveName = "Face_" + n, FacePath = "Face/Face_" + n, TieSaveName = "Tie_" + n, TiePath = "Neck/Tie_" + n,
			BodySaveName = "Body_" + n, BodyPath = "Skin/Body_" + n, FeetSaveName = "Feet_" + n, FeetPath = "Feet/Feet_" + n };
		// Four material slots: the test checks the face at 0, the body at 1 and the feet at 3.
		var render = Make.Skin(4);
		var info = Info();
		// Each part picker offers a free _1 material and a _2 material for 40 coins, both applied
		// to the clown renderer.
		ReactionCollection Part(ReplacFurnitureReaction.FurnitureType t, string name) => Picker(t, new[] { render.gameObject }, Data<FurnitureMetialData>(name + "_1", 0), Data<FurnitureMetialData>(name + "_2", 40));
		var shop = Make.Thing<ClownSelectControl>(c =>
		{
			c.DressSet = new[] { Outfit(1, 0), Outfit(2, 40) }.ToList();
			c.Panel_Select = Make.Panel("Select"); c.Panel_Dress = Make.Panel("Dress", true); c.Panel_NoCoin = Make.Panel("NoCoin"); c.Panel_FurnitureInfo = Make.Panel("Info"); c.BackButton = Make.Panel("Back");
			c.CoinLabel = Make.Thing<UILabel>(); c.DressNameLabel = Make.Thing<UILabel>(); c.AudioSet = c.gameObject.AddComponent<AudioSource>();
			c.ClownRender = render; c.TieParent = new GameObject("Tie").transform; c.HairParent = new GameObject("Hair").transform;
			c.HairReaction = Part(ReplacFurnitureReaction.FurnitureType.Hair, "Hair"); c.FaceReaction = Part(ReplacFurnitureReaction.FurnitureType.Face, "Face");
			c.BodyReaction = Part(ReplacFurnitureReaction.FurnitureType.Skin, "Body"); c.TieReaction = Part(ReplacFurnitureReaction.FurnitureType.Tie, "Tie");
			c.FeetReaction = Part(ReplacFurnitureReaction.FurnitureType.Foot, "Feet");
			c.SelectState = new[] { Make.Panel("S0"), Make.Panel("S1") }.ToList(); c.BuyState = new[] { Make.Panel("B0"), Make.Panel("B1") }.ToList();
			c.BuyPrice = new[] { Make.Thing<UILabel>(), Make.Thing<UILabel>() }.ToList();
		});
		Host.Step();
		// After waking, the price labels read the outfit prices, and only the unbought priced
		// outfit shows its buy state.
		Assert.Equal(new[] { "0", "40" }, shop.BuyPrice.Select(l => l.text));
		shop.ShowSelect();
		Assert.True(shop.Panel_Select.activeSelf && !shop.Panel_Dress.activeSelf);
		Assert.True(shop.SelectState[0].activeSelf);
		Assert.Equal(new[] { false, true }, shop.BuyState.Select(b => b.activeSelf));
		// The first outfit is worn at the start: its face and feet materials, plus a Hair_1 clone
		// under HairParent.
		Assert.Same(Make.Mat("Face/Face_1"), render.materials[0]);
		Assert.Same(Make.Mat("Feet/Feet_1"), render.materials[3]);
		Assert.Equal("Hair_1(Clone)", shop.HairParent.GetChild(0).name);

		// Buying outfit 1 takes 40 coins, leaving 10, and saves it both as the full dress and as
		// bought. Each part is written through: the body material, the tie and hair paths, the
		// feet select flags and the face bought flag. The hair parent ends with one child.
		shop.ClickButton("1");
		Assert.Equal(10, PlayerPrefsKey.GetGameCoins());
		Assert.Equal("ClownSave_2", PlayerPrefs.GetString("ClownFullDress"));
		Assert.Equal(1, PlayerPrefs.GetInt("HaveBuyClownSave_2"));
		Assert.Same(Make.Mat("Skin/Body_2"), render.materials[1]);
		Assert.Equal("Neck/Tie_2", PlayerPrefs.GetString("PlayerTie"));
		Assert.Equal("Hair/Hair_2", PlayerPrefs.GetString("PlayerHair"));
		Assert.Equal(new[] { 0, 1 }, new[] { "Feet_1IsSelect", "Feet_2IsSelect" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(1, PlayerPrefs.GetInt("Face_2IsBuy"));
		Assert.Single(shop.HairParent.Cast<Transform>());
		Assert.Equal(new[] { false, false }, shop.BuyState.Select(b => b.activeSelf));
		// Switching back to the free outfit saves its body path and costs nothing; the owned
		// outfit 1 is then picked again before the shop closes.
		shop.ClickButton("0");
		Assert.Equal("Skin/Body_1", PlayerPrefs.GetString("PlayerSkin"));
		Assert.Equal(10, PlayerPrefsKey.GetGameCoins());
		shop.ClickButton("1");
		shop.ClickHideSelect();
		Assert.True(shop.Panel_Dress.activeSelf && !shop.Panel_Select.activeSelf);

		// Back in the dress panel, a part picker opens on the part the shop saved, and closing it keeps that part on.
		shop.FaceReaction.React();
		// The face picker's own data names Mat/Face_2, a different resource from the shop's
		// Face/Face_2, and that is what slot 0 ends up wearing.
		Assert.Equal("Face_2", info.label_name.text);
		UIFurnitureInfo.Hide();
		Assert.Same(Make.Mat("Mat/Face_2"), render.materials[0]);
	}

	[Fact]
	public void A_part_picker_browses_buys_selects_and_restores_the_saved_choice()
	{
		var info = Info();
		var hairPoint = new GameObject("HairPoint");
		// Three hairs, each spawned under hairPoint: Hair_1 is free, Hair_2 costs 30, and Hair_3
		// costs 100 and needs unlock level 5.
		var picker = Picker(ReplacFurnitureReaction.FurnitureType.Hair, new[] { hairPoint }, Data<FurnitureGameObjectData>("Hair_1", 0), Data<FurnitureGameObjectData>("Hair_2", 30), Data<FurnitureGameObjectData>("Hair_3", 100, 5));
		var row = new GameObject("Buttons");
		UIFurnitureButton Button(ReactionCollection c)
		{
			var b = Make.Thing<UIFurnitureButton>(x => { x.replacefurniture = c; x.AudioSet = x.gameObject.AddComponent<AudioSource>(); x.gameObject.AddComponent<UIButton>(); x.gameObject.AddComponent<Animator>(); });
			b.transform.SetParent(row.transform);
			return b;
		}
		// A second button with no reaction sits in the same row, so the test can see that a click
		// on one button affects its siblings.
		var hairButton = Button(picker); var other = Button(null);
		var spot = Make.Thing<Interactable>(i => i.defaultReactionCollection = picker);
		Host.Step();
		// The last child is the most recent clone, whatever earlier clones remain under the point.
		string Worn() { return hairPoint.transform.GetChild(hairPoint.transform.childCount - 1).name; }
		UILabel Price() { return info.buttonbuy.transform.Find("Label").GetComponent<UILabel>(); }

		// Clicking marks this button as selected, stops the other button's animator and opens the
		// panel on Hair_1, which is free, so Select shows.
		hairButton.ButtonClick();
		Assert.Equal("ButtonDownSelect", hairButton.GetComponent<UIButton>().normalSprite);
		Assert.False(other.GetComponent<Animator>().enabled);
		Assert.True(info.panelfurniture.activeSelf && info.buttonselect.activeSelf);
		Assert.Equal("Hair_1(Clone)", Worn());
		// Right previews the next hair on the character. Hair_2 shows Buy at 30 with SpriteBg off.
		// Hair_3 shows the lock at level 5 with SpriteBg on, and buying it opens the not-unlocked
		// panel.
		info.ButtonRight();
		Assert.True(info.buttonbuy.activeSelf && !info.buttonselect.activeSelf);
		Assert.Equal("30", Price().text);
		Assert.False(info.buttonbuy.transform.Find("SpriteBg").gameObject.activeSelf);
		Assert.Equal("Hair_2(Clone)", Worn());
		info.ButtonRight();
		Assert.True(info.buttonlock.activeSelf);
		Assert.Equal("5", info.buttonlock.GetComponentInChildren<UILabel>().text);
		Assert.True(info.buttonbuy.transform.Find("SpriteBg").gameObject.activeSelf);
		info.ButtonBuy();
		Assert.True(info.panelgoldnotunlock.activeSelf);
		// Right from the last entry wraps to Hair_1, and Left twice goes back through Hair_3 to
		// Hair_2.
		info.ButtonRight();
		Assert.Equal("Hair_1", info.label_name.text);
		info.ButtonLeft(); info.ButtonLeft();
		Assert.Equal("Hair_2", info.label_name.text);
		// Buying Hair_2 costs 30, leaving 20; it is saved as bought and worn, the panel closes,
		// and the hair stays on.
		info.ButtonBuy();
		Assert.Equal(20, PlayerPrefsKey.GetGameCoins());
		Assert.Equal(1, PlayerPrefs.GetInt("Hair_2IsBuy"));
		Assert.Equal("Hair/Hair_2", PlayerPrefs.GetString("PlayerHair"));
		Assert.False(info.panelfurniture.activeSelf);
		Assert.Equal("Hair_2(Clone)", Worn());

		// The interactable opens on the saved hair with the current mark shown. Hide after
		// previewing Hair_1 puts Hair_2 back, while Ok saves Hair_1 and moves the select flag to
		// it.
		spot.Interact();
		Assert.Equal("Hair_2", info.label_name.text);
		Assert.True(info.label_current.activeSelf);
		info.ButtonLeft();
		Assert.Equal("Hair_1(Clone)", Worn());
		UIFurnitureInfo.Hide();
		Assert.Equal("Hair_2(Clone)", Worn());
		spot.Interact();
		info.ButtonLeft();
		info.ButtonOk();
		Assert.Equal("Hair/Hair_1", PlayerPrefs.GetString("PlayerHair"));
		Assert.Equal(new[] { 1, 0 }, new[] { "Hair_1IsSelect", "Hair_2IsSelect" }.Select(k => PlayerPrefs.GetInt(k)));

		// Outdoors only the first half (3 / 2 = 1 entry) is browsed.
		Of(picker).is_outdoor = true;
		// With only one entry to browse, Left and Right both stay on Hair_1.
		spot.Interact();
		info.ButtonLeft();
		Assert.Equal("Hair_1", info.label_name.text);
		info.ButtonRight();
		Assert.Equal("Hair_1", info.label_name.text);
	}

	[Fact]
	public void Face_and_feet_parts_change_every_skinned_parent()
	{
		var first = Make.Skin(2); var second = Make.Skin(2);
		// Both renderers are parents of the face picker, so ShowCurrentTagObj(1) puts Mat/Face_2
		// into slot 0 of each one.
		var face = Picker(ReplacFurnitureReaction.FurnitureType.Face, new[] { first.gameObject, second.gameObject }, Data<FurnitureMetialData>("Face_1", 0), Data<FurnitureMetialData>("Face_2", 0));
		Host.Step();
		Of(face).ShowCurrentTagObj(1);
		Assert.Same(Make.Mat("Mat/Face_2"), first.materials[0]);
		Assert.Same(Make.Mat("Mat/Face_2"), second.materials[0]);
	}

	[Fact]
	public void The_dressed_clown_wears_the_saved_parts_and_rebuilds_what_changed()
	{
		var body = Make.Skin(4);
		// Waking alone, with no parts set by this test, dresses set 1: Hair_1 and Tie_1 clones,
		// plus face, body and feet materials in slots 0, 1 and 3, with slot 2 left empty.
		var clown = Make.Thing<ClownDressControl>(c => { c.HairPoint = new GameObject("HairPoint").transform; c.TiePoint = new GameObject("TiePoint").transform; c.BodyRender = body; });
		Assert.Equal("Hair_1(Clone)", clown.HairPoint.GetChild(0).name);
		Assert.Equal("Tie_1(Clone)", clown.TiePoint.GetChild(0).name);
		Assert.Equal(new[] { "Face_1", "Body_1", null, "Feet_1" }, body.materials.Select(m => m == null ? null : m.name));
		PlayerPrefs.SetString("PlayerFeet", "Feet/Feet_3");
		PlayerPrefs.SetString("PlayerHair", "");
		// Toggling enabled rereads PlayerFeet and PlayerHair: the feet change to Feet_3, and the
		// cleared hair path leaves the hair point with no child.
		clown.enabled = false; clown.enabled = true;
		Assert.Same(Make.Mat("Feet/Feet_3"), body.materials[3]);
		Assert.Equal(0, clown.HairPoint.childCount);
		PlayerPrefs.SetString("PlayerHair", "Hair/Hair_1");
		// With the hair path set back, the next enable rebuilds the Hair_1 clone.
		clown.enabled = false; clown.enabled = true;
		Assert.Equal("Hair_1(Clone)", clown.HairPoint.GetChild(0).name);
	}
}
