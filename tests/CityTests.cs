/*
 * Tests for the city-smash gameplay. CityScene builds a ground, a canvas, the coin popup, a
 * Cinemachine camera rig, the destroy-scene screen and a monster that carries movement, attack and
 * growth components, then steps the host once. Each CityTests case starts from Host.Reset and
 * fixed ad counters. It drives the monster through the InControl active device, SendMessage or
 * direct calls, advances time with Host.Run or Host.Step, and then checks animator triggers,
 * velocities, coins, popups and spawned effects. The scene must be built before any input is set,
 * because the constructor's final step runs the components' start-up.
 */
using System.Linq;
using Cinemachine;
using InControl;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The city-smash scene: the ground, the camera rig, the screen and the monster.</summary>
class CityScene
{
	/// <summary>
	/// Handles to the parts the tests read or poke after construction; the constructor assigns
	/// every one of them.
	/// </summary>
	public GameObject monster;
	public PlayerMoveDestroy move;
	public PlayerAttack attack;
	public PlayerGrowing growing;
	public Animator animator;
	public Rigidbody body;
	public UIDestroyScene screen;
	public CinemachineTransposer transposer;
	public CinemachineComposer composer;

	public static int Layer(string name) { return LayerMask.NameToLayer(name); }
	/// <summary>
	/// Creates an object on the named layer with a box collider and a rigidbody, so layer-filtered
	/// hits and pushes can find and move it.
	/// </summary>
	public static T Box<T>(string layer, Vector3 at, Vector3 size, string name = "Thing") where T : Component
	{
		var go = new GameObject(name) { layer = Layer(layer) };
		go.transform.position = at;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<Rigidbody>();
		// A Transform cannot be added a second time, so asking for Transform returns the existing
		// one instead of calling AddComponent.
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	public CityScene(bool screenFirst = true)
	{
		Make.Ground();
		new GameObject("Canvas").AddComponent<RectTransform>();
		var popup = Resources.Load<GameObject>("AddCoin");
		// The prefab only gets a RectTransform and a Coin/Text label when it has none, so building
		// the scene again does not add them twice.
		if (popup.GetComponent<RectTransform>() == null) { popup.AddComponent<RectTransform>(); Make.Path(popup, "Coin/Text").AddComponent<Text>(); }
		var vcam = Make.Thing<CinemachineVirtualCamera>();
		transposer = Make.Path(vcam.gameObject, "cm").AddComponent<CinemachineTransposer>();
		composer = transposer.gameObject.AddComponent<CinemachineComposer>();
		// Starting offset of the follow camera; the growth test expects it to ease from here to
		// (0, 5, -14) at level 2.
		transposer.m_FollowOffset = new Vector3(0, 2.5f, -8);
		screen = Make.Thing<UIDestroyScene>(u =>
		{
			u.CommonPanel = Make.Panel("Common"); u.PausePanel = Make.Panel("Pause"); u.ExpPro = Make.Thing<Image>(); u.CoinText = Make.Thing<Text>();
			u.LevelText = Make.Thing<Text>(); u.LevelAni = Make.Thing<Animator>(); u.ClickClip = AudioClip.Create("click", 10, 1, 100, false);
		});
		monster = new GameObject("Monster");
		// The monster stays inactive while its components are added and wired, and is switched on
		// at the end, so their start-up sees every field already set.
		monster.SetActive(false);
		animator = monster.AddComponent<Animator>();
		body = monster.AddComponent<Rigidbody>();
		move = monster.AddComponent<PlayerMoveDestroy>();
		move.enableFeetIK = false;
		move.AudioSet = monster.AddComponent<AudioSource>();
		move.DustJump = Make.Panel("Dust"); move.DustDoubleJump = Make.Panel("Dust2");
		// A mask of 1 selects layer 0 only, for both the grounded and the wall checks.
		move.GroundedData.CollisionLayers = 1; move.WallData.CollisionLayers = 1;
		move.JumpClip = AudioClip.Create("jump", 10, 1, 100, false); move.AttackClip = AudioClip.Create("attack", 10, 1, 100, false); move.AttackDownClip = AudioClip.Create("down", 10, 1, 100, false);
		attack = monster.AddComponent<PlayerAttack>();
		// A mask of -1 has every bit set, so attack hits are tested on every layer.
		attack.CollisionLayers = -1;
		// Creates a named child of the monster at a local offset; all attack points sit in front
		// of it, at z 0.5 to 1.2.
		Transform Point(string n, Vector3 local) { var t = Make.Path(monster, n).transform; t.localPosition = local; return t; }
		attack.Attack_1 = Point("A1", new Vector3(0, 1, 0.5f)); attack.Attack_2 = Point("A2", new Vector3(0, 2, 0.5f)); attack.Attack_3 = Point("A3", new Vector3(0.3f, 1, 0.5f));
		attack.Attack_4 = Point("A4", new Vector3(-0.3f, 1, 0.5f)); attack.Attack_5 = Point("A5", new Vector3(0, 0.5f, 0.5f));
		attack.AttackDown1_1 = Point("D1", new Vector3(0, 2, 1)); attack.AttackDown1_2 = Point("D2", new Vector3(0.2f, 2, 1));
		attack.AttackDown2_1 = Point("D3", new Vector3(-0.2f, 2, 1)); attack.AttackDown2_2 = Point("D4", new Vector3(0, 2, 1.2f));
		growing = monster.AddComponent<PlayerGrowing>();
		monster.SetActive(true);
		// One frame runs the Start methods, for example the screen's coin text and ad check,
		// before any test looks at them.
		Host.Step();
	}

	/// <summary>
	/// Builds a collision against the other object's collider with a single contact point, for
	/// feeding OnCollisionEnter through SendMessage.
	/// </summary>
	public static Collision Contact(Component other, Vector3 point) { return new Collision(other.GetComponent<Collider>()) { contacts = new[] { new ContactPoint { point = point } } }; }
}

public class CityTests
{
	/// <summary>
	/// With the shown-ads counter at 0 and the show number at 1, the screen shows no interstitial;
	/// the last test sets both to 1 to get one.
	/// </summary>
	public CityTests() { Host.Reset(); PlayerPrefsKey.DestroyAdsNumber = 0; PlayerPrefsKey.DestroyShowAdsNumber = 1; }

	static InputDevice Pad() { return InputManager.ActiveDevice; }

	[Fact]
	public void The_stick_moves_and_turns_the_monster_and_the_buttons_jump_and_attack()
	{
		var c = new CityScene();
		// Half a second of full forward stick must carry the monster between 4 and 5.5 units along
		// z.
		Pad().LeftStick.Set(0, 1);
		Host.Run(0.5f);
		Assert.InRange(c.monster.transform.position.z, 4f, 5.5f);
		Assert.True(c.animator.GetBool("Move"));
		Assert.Equal(1f, c.animator.GetFloat("MoveSpeed"));
		// Turning right toward 90 degrees is gradual: after 0.5 s the heading is only 40 to 60
		// degrees.
		Pad().LeftStick.Set(1, 0);
		Host.Run(0.5f);
		Assert.InRange(c.monster.transform.eulerAngles.y, 40f, 60f);
		// Turning takes as long at any frame rate.
		Host.Run(0.25f, 0.01f);
		Assert.InRange(c.monster.transform.eulerAngles.y, 65f, 85f);
		Pad().LeftStick.Set(0, 0);
		Host.Step();
		Assert.False(c.animator.GetBool("Move"));

		// A jump starts at jumpVelocity and loses jumpVelocity x 3 a second; the double jump starts at 1.5 times and loses 4.5 times.
		c.monster.transform.position = new Vector3(0, 0.05f, 0);
		Pad().Action1.Press(); Host.Step(); Pad().Action1.Release();
		Assert.Equal("Jump", c.animator.firedTriggers.Last());
		Assert.Contains(c.move.JumpClip, c.move.AudioSet.oneShots);
		// Worked numbers: the level-1 jumpVelocity is 5, and one 0.02 s step loses 0.02 x 15 =
		// 0.3, giving 4.7; after 0.2 s more, 5 - 0.22 x 15 = 1.7.
		Assert.Equal(5f - 0.02f * 15f, c.move.velocityCurrent, 3);
		Host.Run(0.2f);
		Assert.Equal(5f - 0.22f * 15f, c.move.velocityCurrent, 2);
		Assert.True(c.monster.transform.position.y > 0.3f);
		Pad().Action1.Press(); Host.Step(); Pad().Action1.Release();
		Assert.Equal("DoubleJump", c.animator.firedTriggers.Last());
		Assert.Equal(2, c.move.JumpCount);
		// The double jump resets the speed rather than adding to it: 7.5 - 0.02 x 22.5 = 7.05.
		Assert.Equal(7.5f - 0.02f * 22.5f, c.move.velocityCurrent, 3);
		Assert.True(c.move.DustDoubleJump.activeSelf);

		Pad().Action2.Press(); Host.Step(); Pad().Action2.Release();
		Assert.Equal("Attack", c.animator.firedTriggers.Last());
		c.animator.currentState.tag = "Attack";
		// While the current state is tagged Attack, Action3 fires the Attack trigger again; with
		// any other tag it fires AttackDown and plays its clip.
		Pad().Action3.Press(); Host.Step(); Pad().Action3.Release();
		Assert.Equal("Attack", c.animator.firedTriggers.Last());
		c.animator.currentState.tag = "";
		Pad().Action3.Press(); Host.Step(); Pad().Action3.Release();
		Assert.Equal("AttackDown", c.animator.firedTriggers.Last());
		Assert.Contains(c.move.AttackDownClip, c.move.AudioSet.oneShots);
	}

	[Fact]
	public void A_wall_met_in_a_jump_is_climbed_with_the_stick()
	{
		var c = new CityScene();
		c.monster.transform.position = new Vector3(0, 0.05f, 0);
		var wall = new GameObject("Wall");
		// The wall's near face is at z 1.3 - 1 = 0.3, just in front of the monster at z 0, so the
		// jump runs into it.
		wall.AddComponent<BoxCollider>().size = new Vector3(6, 40, 2);
		wall.transform.position = new Vector3(0, 20, 1.3f);
		Pad().Action1.Press(); Host.Step(); Pad().Action1.Release();
		Host.Run(0.3f);
		Assert.True(c.move.IsOnWall);
		Assert.False(c.move.IsJump);
		Assert.False(c.body.useGravity);
		float y = c.monster.transform.position.y;
		Pad().LeftStick.Set(0, 1);
		Host.Run(0.5f);
		// On the wall, forward stick becomes upward motion: 2 to 3 units in 0.5 s with no change
		// along z.
		Assert.InRange(c.monster.transform.position.y - y, 2f, 3f);
		Assert.Equal(0f, c.monster.transform.position.z, 3);
	}

	[Fact]
	public void Attacks_damage_props_vehicles_buildings_and_people_by_level_and_place_effects()
	{
		var c = new CityScene();
		// Each coin popup is added as a child of the canvas, so the child count counts popups.
		int popups() => GameObject.Find("Canvas").transform.childCount;
		var prop = CityScene.Box<Props>("Props", new Vector3(0, 1, 2), Vector3.one);
		prop.Score = 5;
		c.attack.AttackCall(1);
		Assert.False(prop.IsFirstCollision);
		// The screen starts the coins at 50, so a prop worth 5 gives 55.
		Assert.Equal(55, PlayerPrefsKey.GetGameCoins());
		Assert.Equal(1, popups());
		// The hit pushes the prop along +z, away from the monster at the origin.
		Assert.True(prop.GetComponent<Rigidbody>().velocity.z > 0f);

		// Body contact at level 1 does not push a prop; it does from level 5, and then reaches vehicles too.
		var push = CityScene.Box<Props>("Props", new Vector3(3, 0, 0), Vector3.one);
		c.attack.SendMessage("OnCollisionEnter", CityScene.Contact(push, new Vector3(2.5f, 0, 0)));
		Assert.Equal(Vector3.zero, push.GetComponent<Rigidbody>().velocity);
		var car = CityScene.Box<Vehicle>("Vehicles", new Vector3(-3, 0, 0), Vector3.one);
		// The collider that is hit belongs to a child part; the damage must reach the Vehicle on
		// its parent.
		var carPart = CityScene.Box<Transform>("Vehicles", new Vector3(-3, 1, 0), Vector3.one);
		carPart.SetParent(car.transform);
		c.attack.SendMessage("OnCollisionEnter", CityScene.Contact(carPart, new Vector3(-2.5f, 1, 0)));
		Assert.True(car.IsFirstCollision);
		c.growing.CurrentLevel = 5;
		c.attack.SendMessage("OnCollisionEnter", CityScene.Contact(carPart, new Vector3(-2.5f, 1, 0)));
		Assert.False(car.IsFirstCollision);
		// The car sits at x = -3, so the push points away from the monster, toward -x.
		Assert.True(car.GetComponent<Rigidbody>().velocity.x < 0f);
		Assert.NotNull(GameObject.Find("Ricochet(Clone)"));
		// At level 5, body contact now pushes props too, in contrast to the first prop at level 1.
		var push2 = CityScene.Box<Props>("Props", new Vector3(3, 5, 0), Vector3.one);
		c.attack.SendMessage("OnCollisionEnter", CityScene.Contact(push2, new Vector3(2.5f, 5, 0)));
		Assert.True(push2.GetComponent<Rigidbody>().velocity.x > 0f);

		var house = CityScene.Box<Destructible>("Buildings", new Vector3(0, 0, -3), Vector3.one);
		// A building is not damaged at level 5 and takes its first hit only at level 8, which
		// spawns the second ricochet effect.
		c.attack.SendMessage("OnCollisionEnter", CityScene.Contact(house, new Vector3(0, 0, -2.5f)));
		Assert.True(house.IsFirstCollision);
		c.growing.CurrentLevel = 8;
		c.attack.SendMessage("OnCollisionEnter", CityScene.Contact(house, new Vector3(0, 0, -2.5f)));
		Assert.False(house.IsFirstCollision);
		Assert.NotNull(GameObject.Find("Ricochet2(Clone)"));

		// The downward probe at level 8 reaches 4 units; a weak person under it is killed, pushed with strength 40.
		c.monster.transform.position = new Vector3(10, 0, 0);
		// The person stands 1 unit in front of the monster, inside the downward probe's reach.
		var man = CityScene.Box<Human>("Human", new Vector3(10, 0.5f, 1), Vector3.one);
		man.gameObject.AddComponent<Animator>();
		man.health = 50;
		// One frame lets the person's start-up run before the attack.
		Host.Step();
		c.attack.AttackCall(2);
		Assert.True(man.playerDead);
		var body = man.GetComponent<Rigidbody>();
		Assert.True(body.velocity.y > 0f);
		Host.Step();
		// One frame after death the person's Animator is removed.
		Assert.Null(body.GetComponent<Animator>());
	}

	[Fact]
	public void A_prop_pays_once_breaks_into_pushed_pieces_and_the_hydrant_spouts_water_once_moved()
	{
		new CityScene();
		var prop = CityScene.Box<Props>("Props", Vector3.zero, Vector3.one);
		// IsDetachChild makes the hit free the child piece, which sits 1 unit to the right of the
		// prop.
		prop.IsDetachChild = true; prop.CollisionSound = AudioClip.Create("crash", 10, 1, 100, false);
		prop.gameObject.AddComponent<MeshFilter>(); prop.gameObject.AddComponent<MeshRenderer>();
		var piece = Make.Path(prop.gameObject, "Piece");
		piece.AddComponent<MeshFilter>();
		piece.transform.localPosition = new Vector3(1, 0, 0);
		var hit = new ProjectileData { damage = 10, prefab = "Player", strength = 5, direction = Vector3.right, CollsionType = 1 };
		prop.Damage(hit);
		Assert.Contains(prop.CollisionSound, DestroySpace.AudioManager.Instance.GetComponent<AudioSource>().oneShots);
		Assert.Null(piece.transform.parent);
		// The hit's direction is +x, so the freed piece flies that way while the prop itself is
		// lifted.
		Assert.True(piece.GetComponent<Rigidbody>().velocity.x > 0f);
		Assert.True(prop.GetComponent<Rigidbody>().velocity.y > 0f);
		int coins = PlayerPrefsKey.GetGameCoins();
		hit.CollsionType = 2;
		prop.Damage(hit);
		Host.Run(0.6f);
		// The second and third hits, 0.6 s apart, add no coins and between them play only one more
		// crash sound, for two in all.
		prop.Damage(hit);
		Assert.Equal(coins, PlayerPrefsKey.GetGameCoins());
		Assert.Equal(2, DestroySpace.AudioManager.Instance.GetComponent<AudioSource>().oneShots.Count);
		Host.Run(6f);
		// Within 6 s both the freed piece and the prop are destroyed.
		Assert.True(piece == null && prop == null);

		var hydrant = CityScene.Box<FireHydrant>("Props", new Vector3(5, 0, 5), Vector3.one);
		Host.Step();
		// Damage from the player pays the hydrant's 5 coins.
		hydrant.Damage(new ProjectileData { prefab = "Player", CollsionType = 1 });
		Assert.Equal(coins + 5, PlayerPrefsKey.GetGameCoins());
		hydrant.SendMessage("OnCollisionExit", new Collision());
		// Leaving contact without having moved spouts nothing.
		Assert.Null(GameObject.Find("Water(Clone)"));
		hydrant.transform.position = new Vector3(6.5f, 0, 5);
		hydrant.SendMessage("OnCollisionExit", new Collision());
		hydrant.SendMessage("OnCollisionEnter", new Collision());
		var water = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Water(Clone)").ToArray();
		Assert.Single(water);
		// After a move of 1.5 units, exit then enter spawns exactly one water object, at the
		// hydrant's first x and z rather than the place it was moved to.
		Assert.Equal(new Vector3(5, 0.193f, 5), water[0].position);
	}

	[Fact]
	public void A_person_dies_of_damage_is_pushed_and_removed_after_4_5_s()
	{
		var man = CityScene.Box<Human>("Human", Vector3.zero, Vector3.one);
		man.gameObject.AddComponent<Animator>();
		Host.Step();
		// 60 damage is not enough to kill, and Damage returns false; the second 60 kills, and it
		// returns true.
		Assert.False(man.Damage(new ProjectileData { damage = 60 }));
		Assert.True(man.Damage(new ProjectileData { damage = 60, strength = 5, direction = Vector3.forward }));
		Host.Step();
		// One frame later the Human component is gone, but its body stays to be pushed.
		Assert.True(man == null);
		var body = Object.FindObjectsOfType<Rigidbody>().Single();
		Assert.True(body.velocity.z > 0f && !body.freezeRotation);
		// The body is removed between 4.4 s and 4.6 s after death.
		Host.Run(4.4f);
		Assert.True(body != null);
		Host.Run(0.2f);
		Assert.True(body == null);
	}

	[Fact]
	public void Experience_grows_the_monster_level_by_level_and_the_screen_follows()
	{
		var c = new CityScene();
		c.growing.GrowingClip = AudioClip.Create("grow", 10, 1, 100, false);
		c.growing.AddXp(8);
		Host.Run(1f);
		// After a second of easing, the bar shows the 8 xp as a 0.2 fill.
		Assert.Equal(0.2f, c.screen.ExpPro.fillAmount, 2);
		// Coins from a prop also count as experience, enough here to reach level 2; the bar then
		// empties and level 2's speeds and limits apply.
		MissionManager.AddCoin("Props", 2);
		Assert.Equal(2, c.growing.CurrentLevel);
		Assert.Equal("2", c.screen.LevelText.text);
		Assert.Equal("Upgrade", c.screen.LevelAni.firedTriggers.Last());
		Assert.Equal(0f, c.screen.ExpPro.fillAmount);
		Assert.Equal(10f, c.move.velocity);
		Assert.Equal(15f, c.move.jumpVelocity);
		Assert.Equal(-1.5f, c.move.velocityLimitMin);
		Assert.Equal(0.4f, c.move.GroundedData.maxGroundedHeight);
		Host.Run(8f);
		// The scale eases toward 2 over several seconds rather than jumping there.
		Assert.Equal(2f, c.monster.transform.localScale.x, 1);
		Host.Run(8f);
		Assert.True(Vector3.Distance(new Vector3(0, 5, -14), c.transposer.m_FollowOffset) <= 0.1f);
		Assert.True(Vector3.Distance(new Vector3(0, 3, 0), c.composer.m_TrackedObjectOffset) <= 0.1f);
		// Experience far past the top stops at level 10, with damage 100 and speed 35.
		for (int i = 0; i < 12; i++) c.growing.AddXp(1000);
		Assert.Equal(10, c.growing.CurrentLevel);
		Assert.Equal(100, c.growing.Damage);
		Assert.Equal(35f, c.move.velocity);
	}

	[Fact]
	public void The_screen_starts_its_managers_keeps_the_coins_shows_an_ad_every_other_visit_and_pauses()
	{
		var ads = Make.Ads();
		ads.IsInterstitialReady = true;
		var c = new CityScene();
		// With no ad due, the screen shows the stored 50 coins and the common panel right away.
		Assert.Equal("50", c.screen.CoinText.text);
		Assert.True(c.screen.CommonPanel.activeSelf);
		Assert.Equal(0, ads.InterstitialsShown);
		Assert.Same(GameObject.Find("Canvas").transform, MissionManager.UIParent);
		MissionManager.AddCoin("Props", 7);
		Assert.Equal("57", c.screen.CoinText.text);
		Assert.Equal("x 7", GameObject.Find("Canvas").GetComponentInChildren<Text>().text);
		// A 7-coin gain raises the text to 57 and adds one popup reading x 7 at a fixed anchored
		// position.
		Assert.Equal(new Vector2(-97, -298), GameObject.Find("Canvas").transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition);
		// A gain of zero adds no popup, and the first one stays the only child.
		MissionManager.AddCoin("Props", 0);
		Assert.Equal(1, GameObject.Find("Canvas").transform.childCount);
		var house = CityScene.Box<Destructible>("Buildings", Vector3.zero, Vector3.one);
		// Running Start again registers buildings created after the first start with both
		// managers.
		c.screen.SendMessage("Start");
		Assert.Contains(house, DestructibleManager.Destructibles);
		Assert.Contains(house, AreaDamageManager.Targets);

		Host.Reset();
		ads = Make.Ads();
		ads.IsInterstitialReady = true;
		// With both counters at 1, an ad is due: one interstitial is shown and the show number
		// moves to 2.
		PlayerPrefsKey.DestroyAdsNumber = 1; PlayerPrefsKey.DestroyShowAdsNumber = 1;
		TouchManager.ControlsEnabled = false;
		c = new CityScene();
		Assert.Equal(1, ads.InterstitialsShown);
		Assert.Equal(2, PlayerPrefsKey.DestroyShowAdsNumber);
		// The screen turns the touch controls back on even though they were off before the scene
		// was built.
		Assert.True(c.screen.CommonPanel.activeSelf && TouchManager.ControlsEnabled);
		c.screen.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(c.screen.PausePanel.activeSelf && !TouchManager.ControlsEnabled);
		c.screen.PauseResume();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(TouchManager.ControlsEnabled && !c.screen.PausePanel.activeSelf);
		c.screen.PauseGame();
		// Exit from the pause menu puts the time scale back to 1 and loads GameScene.
		c.screen.PauseExit();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
	}
}
