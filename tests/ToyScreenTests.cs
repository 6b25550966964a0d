/*
 * Drives the pet screens' UI components through scripted scenarios and checks what they change:
 * saved PlayerPrefs values, panel activity, animator triggers, the pet's voice clip, the camera
 * position and the ad manager's counters. Each test builds its objects with Make, moves time on by
 * stepping and running Host for set spans, and steers random rolls by seeding UnityEngine.Random
 * through Next just before the code under test draws. Both classes reset Host and the static
 * PlayerPrefsKey ad values in their constructors. xUnit makes a new instance for each test, so
 * each test starts from the same values, and the assembly-wide setting stops parallel runs that
 * would share that static state.
 */
using System.Linq;
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Xunit;
using Random = UnityEngine.Random;

public class ToyScreenTests
{
	/// <summary>
	/// The ad count is set to zero with a limit of two, and MoreCloseTime to -10, before every
	/// test, because these are static and would otherwise carry over from the previous test.
	/// </summary>
	public ToyScreenTests() { Host.Reset(); PlayerPrefsKey.MoreCloseTime = -10f; PlayerPrefsKey.GameSceneAdsShowNum = 0; PlayerPrefsKey.GameSceneAdsShowNumMax = 2; }

	/// <summary>Seeds Random so that the next Range(0, max) gives want.</summary>
	public static void Next(int max, int want)
	{
		// Tries seeds 1, 2, 3 and so on until one makes Range(0, max) return want, so want must
		// lie between 0 and max - 1 or the loop never ends; for example, Next(3, 1) keeps the
		// first seed whose first draw from Range(0, 3) is 1.
		for (int seed = 1; ; seed++)
		{
			Random.InitState(seed);
			// The matching draw used up a value, so the same seed is set again; the next Range(0,
			// max) made by the code under test then repeats want, as long as nothing else draws
			// first.
			if (Random.Range(0, max) == want) { Random.InitState(seed); return; }
		}
	}

	[Fact]
	public void Background_picker_shows_the_saved_map_and_holds_the_pet_while_open()
	{
		var ads = Make.Ads();
		// Saving 1 before the picker wakes makes it start on the second map: both maps are created
		// active, and after a step only Map1 is still on.
		PlayerPrefs.SetInt("GiraffeBG", 1);
		var s = new PetScene(PlayerAniController.PlayerType.Giraffe);
		var bg = Make.Thing<UIGiraffeBG>(b =>
		{
			b.PanelBG = Make.Panel("Panel"); b.PlayerSet = s.control;
			b.SelectButton = new[] { Make.Panel("A"), Make.Panel("B") };
			b.Maps = new[] { Make.Panel("Map0", true), Make.Panel("Map1", true) };
			b.AniSet = new[] { Make.Thing<Animator>(), Make.Thing<Animator>() };
		});
		Host.Step();
		Assert.Equal(new[] { false, true }, bg.Maps.Select(m => m.activeSelf));
		// Opening the picker shows its panel, marks the pet as moving and puts the repeat state
		// machine in Stop while the panel is up.
		bg.Show();
		Assert.True(bg.PanelBG.activeSelf);
		Assert.True(s.control.isMove);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Stop, s.repeat.currentState);
		// Each select button is on exactly when its map is not the saved one: with 1 saved, button
		// A is on, and after SelectMap(0), button B is on.
		Assert.Equal(new[] { true, false }, bg.SelectButton.Select(m => m.activeSelf));
		// SelectMap saves the index at once and fires Play on that map's animator; the maps
		// themselves are checked after HidePanel, which shows Map0.
		bg.SelectMap(0);
		Assert.Equal(0, PlayerPrefs.GetInt("GiraffeBG"));
		Assert.Equal(new[] { false, true }, bg.SelectButton.Select(m => m.activeSelf));
		Assert.Equal("Play", bg.AniSet[0].firedTriggers.Last());
		// With the roll set to 1 and no interstitial ready, closing shows the banner, clears
		// isMove and returns the pet to Idle.
		Next(3, 1);
		bg.HidePanel();
		Assert.Equal(new[] { true, false }, bg.Maps.Select(m => m.activeSelf));
		Assert.False(bg.PanelBG.activeSelf);
		Assert.False(s.control.isMove);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, s.repeat.currentState);
		Assert.True(ads.BannerShown);

		bg.Show();
		ads.IsInterstitialReady = true;
		// With an interstitial ready and the roll set to 0, closing shows exactly one
		// interstitial.
		Next(3, 0);
		bg.HidePanel();
		Assert.Equal(1, ads.InterstitialsShown);
		Assert.False(bg.PanelBG.activeSelf);
	}

	[Fact]
	public void Mouse_special_action_is_unlocked_for_good_by_a_video()
	{
		// Mouse type 2 is saved, so the test expects the sprite tagged BG to get the sprite named
		// bg2, and the video panel to show while MouseAction2 is unset.
		PlayerPrefs.SetInt("MouseType", 2);
		var bgSprite = Make.Thing<SpriteRenderer>(r => r.tag = "BG");
		var s = new PetScene(PlayerAniController.PlayerType.Mouse);
		int action = 0;
		s.control.MoveComplete += (o, n) => action = n;
		// Because the rewarded video is set to finish, the first click plays it, saves
		// MouseAction2 as 1, hides the video panel and runs action 23 with the OtherAction_3
		// trigger.
		Advertisement.SetReady("rewardedVideo", ShowResult.Finished);
		var mouse = Make.Thing<UIMouse>(m => m.AdsAction = Make.Panel("Ads"));
		Host.Step();
		Assert.Equal("bg2", bgSprite.sprite.name);
		Assert.True(mouse.AdsAction.activeSelf);
		mouse.ClickActionButton();
		Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
		Assert.Equal(23, action);
		Assert.Equal("OtherAction_3", s.animator.firedTriggers.Last());
		Assert.Equal(1, PlayerPrefs.GetInt("MouseAction2"));
		Assert.False(mouse.AdsAction.activeSelf);
		// Zeroing action shows that the second click runs 23 again, and Shown still holding one
		// entry shows that no second video was needed.
		action = 0;
		mouse.ClickActionButton();
		Assert.Equal(23, action);
		Assert.Single(Advertisement.Shown);
	}

	[Fact]
	public void Other_action_is_locked_until_a_finished_video_and_the_hat_toggles()
	{
		var s = new PetScene(PlayerAniController.PlayerType.Dog);
		Make.Thing<UIOutDoor>();
		var hat = Make.Path(new GameObject("ItemChristmasHat"), "Hat");
		var tween = hat.AddComponent<DOTweenAnimation>();
		int action = 0;
		s.control.MoveComplete += (o, n) => action = n;
		var other = Make.Thing<UIOtherAction>(o => { o.Button = Make.Panel("Button"); o.ButtonPoint = Make.Panel("Point"); o.UpgradeLight = Make.Panel("Light", true); o.buttonSpriteName = new[] { "locked", "open" }; o.buttonBg = Make.Thing<UISprite>(); });
		// These checks come before any Host step: once the component wakes, the button, the hat
		// and the upgrade light are already hidden, even though the light was created active.
		Assert.False(other.Button.activeSelf);
		Assert.False(hat.activeSelf);
		Assert.False(other.UpgradeLight.activeSelf);
		Host.Step();
		s.Idle();
		// The action code is zeroed after the step, so later checks see only the codes that the
		// clicks produce.
		action = 0;

		// A skipped video neither sets HaveBuyAction nor runs an action.
		Advertisement.SetReady("rewardedVideo", ShowResult.Skipped);
		other.ClickButton();
		Assert.Equal(0, PlayerPrefs.GetInt("HaveBuyAction"));
		Assert.Equal(0, action);
		Advertisement.SetReady("rewardedVideo", ShowResult.Finished);
		// Turning the object off and on makes Unity run its disable and enable callbacks again,
		// and afterwards the button and its point are shown.
		other.gameObject.SetActive(false); other.gameObject.SetActive(true);
		Assert.True(other.Button.activeSelf && other.ButtonPoint.activeSelf);
		// A finished video buys the action: HaveBuyAction becomes 1, action 6 runs, and the
		// upgrade light turns on for about three seconds.
		other.ClickButton();
		Assert.Equal(1, PlayerPrefs.GetInt("HaveBuyAction"));
		Assert.Equal(6, action);
		Assert.True(other.UpgradeLight.activeSelf);
		Host.Run(3.1f);
		Assert.False(other.UpgradeLight.activeSelf);
		// After the purchase, a refresh shows the open sprite and hides the point.
		other.gameObject.SetActive(false); other.gameObject.SetActive(true);
		Assert.Equal("open", other.buttonBg.spriteName);
		Assert.False(other.ButtonPoint.activeSelf);

		// The hat button toggles. The first click shows the hat, plays its tween forward, saves 1
		// and runs action 7. The second click plays the tween backwards, and 1.1 s later the hat
		// is hidden and 0 is saved.
		other.ChristmasButtonClick();
		Assert.True(hat.activeSelf && tween.isPlaying && !tween.isBackwards);
		Assert.Equal(1, PlayerPrefs.GetInt("ChristmasHat"));
		Assert.Equal(7, action);
		other.ChristmasButtonClick();
		Assert.True(hat.activeSelf && tween.isBackwards);
		Host.Run(1.1f);
		Assert.False(hat.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("ChristmasHat"));

		// With the player type switched to SweetGirl and an ad manager present, StartAction loads
		// DanceScene.
		s.control.CurrentPlayerType = PlayerAniController.PlayerType.SweetGirl;
		Make.Ads();
		other.StartAction();
		Assert.Equal("DanceScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Pretty_girl_dance_buttons_go_through_the_interstitial_and_reset_daily()
	{
		var ads = Make.Ads();
		ads.ShowBannerAds(TextAnchor.LowerCenter);
		// No DanceUnLockDay is saved for today, so waking clears both states to 0; the last block
		// saves today's day and the state survives.
		PlayerPrefs.SetInt("DanceState_4", 1); PlayerPrefs.SetInt("DanceState_5", 1);
		var girl = Make.Thing<UIPrettyGirl>(g => g.danceButtonGroup = Make.Panel("Group"));
		Host.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("DanceState_4"));
		Assert.Equal(0, PlayerPrefs.GetInt("DanceState_5"));
		girl.ShowButtonGroup();
		Assert.True(girl.danceButtonGroup.activeSelf);
		girl.HideButtonGroup();
		Assert.False(girl.danceButtonGroup.activeSelf);
		// With an interstitial ready, the action-scene button hides the banner shown above, shows
		// one interstitial and loads DanceAction.
		ads.IsInterstitialReady = true;
		girl.GotoDanceActionScene();
		Assert.Equal("DanceAction", SceneManager.GetActiveScene().name);
		Assert.False(ads.BannerShown);
		Assert.Equal(1, ads.InterstitialsShown);
		Make.Thing<UIPrettyGirl>().GotoDanceScene();
		Assert.Equal("DanceScene", SceneManager.GetActiveScene().name);

		// With today's day of the year saved as the unlock day, a new UIPrettyGirl keeps
		// DanceState_4 at 1.
		PlayerPrefs.SetInt("DanceUnLockDay", System.DateTime.Now.DayOfYear);
		PlayerPrefs.SetInt("DanceState_4", 1);
		Make.Thing<UIPrettyGirl>();
		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("DanceState_4"));
	}

	[Fact]
	public void The_girls_guessing_games_move_the_camera_in_and_out_and_never_tie()
	{
		var s = new PetScene(PlayerAniController.PlayerType.PrettyGirl);
		// The drop animator is never handed to the component; the test only names its object
		// DropItem and then checks its triggers.
		var drop = new GameObject("DropItem").AddComponent<Animator>();
		int stop = 0;
		// Counts how many times action 33 is reported; the hand game is expected to report it once
		// when it starts.
		s.control.MoveComplete += (o, n) => { if (n == 33) stop++; };
		var games = Make.Thing<GirlButtonAction>(g =>
		{
			g.actionListObj = Make.Panel("List", true); g.handSelect = Make.Panel("Hands"); g.fingerSelect = Make.Panel("Fingers");
			g.buttonAnim = Make.Thing<Animator>(); g.playerFingerAnim = Make.Thing<Animator>(); g.playerFingerAnim.gameObject.SetActive(false);
			g.dropChip = AudioClip.Create("drop", 10, 1, 100, false); g.yesChip = AudioClip.Create("yes", 10, 1, 100, false);
			g.laughChip = AudioClip.Create("laugh", 10, 1, 100, false); g.cryChip = AudioClip.Create("cry", 10, 1, 100, false); g.noChip = AudioClip.Create("no", 10, 1, 100, false);
		});
		Host.Step();
		// Starting the hand game hides the list and fires GuessHand and Drop. Within 1.1 s it
		// moves the camera to (0, 2, -8), and about two seconds later it shows the hand choices.
		games.GirlGuessHaneButtonClick();
		Assert.False(games.actionListObj.activeSelf);
		Assert.Equal("GuessHand", s.animator.firedTriggers.Last());
		Assert.Equal(1, stop);
		Assert.Equal("Drop", drop.firedTriggers.Last());
		Host.Run(1.1f);
		Assert.Equal(new Vector3(0, 2, -8), s.cam.transform.position);
		Host.Run(2f);
		Assert.True(games.handSelect.activeSelf);
		games.SelectHand(1);
		Host.Run(1f);
		// The outcome is drawn after the one-second wait and within the next 0.1 s, so Next seeds
		// Random between those two runs. Hand 1 with a roll of 69 gives InLeft, the yes clip and
		// then GuessYes, and the camera is back at (0, 1, -10) about three seconds later.
		Next(100, 69);
		Host.Run(0.1f);
		Assert.Equal("InLeft", drop.firedTriggers.Last());
		Assert.Same(games.yesChip, s.voice.clip);
		Host.Run(2f);
		Assert.Equal("GuessYes", s.animator.firedTriggers.Last());
		Host.Run(3.1f);
		Assert.Equal(new Vector3(0, 1, -10), s.cam.transform.position);

		games.GirlGuessHaneButtonClick();
		Host.Run(3.1f);
		games.SelectHand(2);
		Host.Run(1f);
		// Hand 2 with a roll of 70 gives GuessNo and the no clip.
		Next(100, 70);
		Host.Run(0.1f);
		Assert.Equal("GuessNo", s.animator.firedTriggers.Last());
		Assert.Same(games.noChip, s.voice.clip);

		// The player always picks Bu, which sets GuessFinger to 1. Pick 0 gives GuessShitou, then
		// GuessNo with the cry clip; pick 1 gives GuessJiandao, then GuessYes with the laugh clip.
		// Range(0, 2) yields only these two, so the round never ties.
		foreach (var pick in new[] { 0, 1 })
		{
			games.GirlFingerGameButtonClick();
			Assert.True(games.fingerSelect.activeSelf);
			Next(2, pick);
			games.SelectFinger("Bu");
			Assert.Equal(pick == 0 ? "GuessShitou" : "GuessJiandao", s.animator.firedTriggers.Last());
			// The player's hand shows about 2.9 s after the choice and hides with the result 1.5 s
			// later; the extra 1.1 s lets the round finish before the next loop starts another.
			Host.Run(2.9f);
			Assert.True(games.playerFingerAnim.gameObject.activeSelf);
			Assert.Equal(1, games.playerFingerAnim.GetInteger("GuessFinger"));
			Host.Run(1.5f);
			Assert.Equal(pick == 0 ? "GuessNo" : "GuessYes", s.animator.firedTriggers.Last());
			Assert.Same(pick == 0 ? games.cryChip : games.laughChip, s.voice.clip);
			Assert.False(games.playerFingerAnim.gameObject.activeSelf);
			Host.Run(1.1f);
		}
	}

	[Fact]
	public void Hair_bones_turn_off_during_their_action_and_back_on_after()
	{
		var s = new PetScene(PlayerAniController.PlayerType.PrettyGirl, p => { p.pet.AddComponent<DynamicBone>(); p.pet.AddComponent<DynamicBone>(); });
		var bones = Make.Thing<GirlDynamicBone>(b => b.MoveTime = 5f);
		Host.Step();
		s.Idle();
		// Clicking action 4 turns off both DynamicBone components at once.
		s.control.ClickAniButton("4");
		Assert.All(s.pet.GetComponents<DynamicBone>(), b => Assert.False(b.enabled));
		Host.Run(4.9f);
		// The second click at 4.9 s does not push back the end: 0.2 s later, about five seconds
		// after the first click, both bones are on again.
		s.control.ClickAniButton("4");
		Host.Run(0.2f);
		Assert.All(s.pet.GetComponents<DynamicBone>(), b => Assert.True(b.enabled));
	}
}

/// <summary>
/// Plays the panda's chain of dances and its first fight, which is a guided limb drag done with a
/// simulated mouse.
/// </summary>
public class PandaTests
{
	public PandaTests() { Host.Reset(); PlayerPrefsKey.MoreCloseTime = -10f; PlayerPrefsKey.GameSceneAdsShowNum = 0; PlayerPrefsKey.GameSceneAdsShowNumMax = 2; }

	[Fact]
	public void Panda_dances_unlock_in_a_chain_and_the_first_fight_teaches_the_limb_drag()
	{
		var home = Make.Thing<UIOutDoor>();
		var root = home.gameObject;
		// These child paths are where the test later finds the dance and fight buttons, the guide
		// hand and the guide label.
		Make.Path(root, "Panel_Main/ButtonAction6/Sprite"); Make.Path(root, "Panel_Main/ButtonAction7/Sprite");
		Make.Path(root, "Panel_Main/ButtonAction8/BGCircle");
		Make.Path(root, "Panel_Main/ButtonAction8/ButtonFight").AddComponent<Animator>();
		Make.Path(root, "Camera").AddComponent<Camera>().orthographic = true;
		Make.Path(root, "Panel_Guide/Hand");
		Make.Path(root, "Panel_Guide/GuideTipsBoder/Label").AddComponent<UILabel>();

		// The stand sits at (0, 0, 0.5); the pet is later moved to x = 3, so the panda has to walk
		// back to it.
		var stand = new GameObject("Stand").transform;
		stand.position = new Vector3(0, 0, 0.5f);
		var puppet = Make.Thing<PuppetMaster>();
		var behaviour = puppet.gameObject.AddComponent<BehaviourPuppet>();
		puppet.behaviours = new BehaviourBase[] { behaviour };
		// The grabbable hand lies in the Puppet layer at (-1, 1.5, 0), with a unit box collider, a
		// rigidbody for the joint to bind, and both broadcasters pointing at the puppet.
		var hand = new GameObject("Bip001 L Hand") { layer = LayerMask.NameToLayer("Puppet") };
		hand.transform.position = new Vector3(-1, 1.5f, 0);
		hand.AddComponent<BoxCollider>().size = Vector3.one;
		var handBody = hand.AddComponent<Rigidbody>();
		hand.AddComponent<MuscleCollisionBroadcaster>().puppetMaster = puppet;
		hand.AddComponent<JointBreakBroadcaster>().puppetMaster = puppet;
		var target = new GameObject("MoveTarget").AddComponent<ConfigurableJoint>();

		PandaControl panda = null;
		var s = new PetScene(PlayerAniController.PlayerType.Panda, p =>
		{
			panda = p.pet.AddComponent<PandaControl>();
			panda.PlayerControl = p.control; panda.StandsPos = stand;
			panda.PlayerNav = p.pet.AddComponent<NavMeshAgent>(); panda.PlayerNav.enabled = false;
			panda.GuideTips = new[] { "left hand", "right hand", "left foot", "right foot" };
			panda.Targets = Enumerable.Range(0, 4).Select(i => new GameObject("Target" + i).transform).ToArray();
			panda.Music1Clip = AudioClip.Create("m1", 10, 1, 100, false); panda.FightClip = AudioClip.Create("fight", 10, 1, 100, false);
			panda.DragLeftHandClip = AudioClip.Create("lh", 10, 1, 100, false);
		});
		var drag = Make.Thing<DragPlayer>(d => { d.MoveTarget = target.transform; d.PlayerAni = s.control; d.MinX = d.MinZ = -5; d.MaxX = d.MaxZ = 5; });
		Advertisement.SetReady("rewardedVideo", ShowResult.Finished);
		Host.Step();
		s.Idle();
		var main = root.transform.Find("Panel_Main");
		GameObject Button(string path) { return main.Find(path).gameObject; }
		// At first only the first dance is open: ButtonAction6 shows its Sprite, while 7 and 8 are
		// hidden.
		Assert.True(Button("ButtonAction6/Sprite").activeSelf);
		Assert.False(Button("ButtonAction7").activeSelf);
		Assert.False(Button("ButtonAction8").activeSelf);

		// Each dance click opens the next one. Button 6 saves Dance1, plays OtherAction1 with the
		// first music and shows 7 without its Sprite. Button 7 plays OtherAction2 and shows 8,
		// whose BGCircle hides after about three seconds.
		UIEventListener.Get(Button("ButtonAction6")).onClick(Button("ButtonAction6"));
		Assert.Equal(1, PlayerPrefs.GetInt("Dance1"));
		Assert.Equal("OtherAction1", s.animator.firedTriggers.Last());
		Assert.Same(panda.Music1Clip, s.voice.clip);
		Assert.True(Button("ButtonAction7").activeSelf);
		Assert.False(Button("ButtonAction7/Sprite").activeSelf);
		UIEventListener.Get(Button("ButtonAction7")).onClick(Button("ButtonAction7"));
		Assert.Equal("OtherAction2", s.animator.firedTriggers.Last());
		Assert.True(Button("ButtonAction8").activeSelf);
		Assert.True(Button("ButtonAction8/BGCircle").activeSelf);
		Host.Run(3.1f);
		Assert.False(Button("ButtonAction8/BGCircle").activeSelf);

		var fight = Button("ButtonAction8/ButtonFight");
		// With GuideDrag unset, the first fight click starts the guide: the main panel hides, the
		// guide hand shows, the label reads GuideTips[0], and the pet's state machine stops.
		UIEventListener.Get(fight).onClick(fight);
		var guideHand = root.transform.Find("Panel_Guide/Hand").gameObject;
		Assert.False(main.gameObject.activeSelf);
		Assert.True(panda.IsGuide && guideHand.activeSelf);
		Assert.Equal("left hand", root.GetComponentInChildren<UILabel>().text);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Stop, s.repeat.currentState);

		// The player grabs the left hand and pulls it up.
		var at = s.cam.WorldToScreenPoint(hand.transform.position);
		// The press is read on one step; the pointer then moves 20 pixels up over 0.1 s to start
		// the drag.
		Host.Pointer(at); Host.Press(KeyCode.Mouse0); Host.Step();
		Host.Pointer(at + new Vector3(0, 20)); Host.Run(0.1f);
		Assert.False(guideHand.activeSelf);
		// While the limb is held, the joint is bound to the hand's rigidbody, and the puppet maps
		// fully at 20 solver iterations, unpinned and unable to get up.
		Assert.Same(handBody, target.connectedBody);
		Assert.Equal(1f, puppet.mappingWeight);
		Assert.Equal(20, puppet.solverIterationCount);
		Assert.Equal(BehaviourPuppet.State.Unpinned, behaviour.state);
		Assert.False(behaviour.canGetUp);
		var held = target.transform.position;
		// Moving the pointer to 120 pixels above the start lifts the target.
		Host.Pointer(at + new Vector3(0, 120)); Host.Run(0.5f);
		Assert.True(target.transform.position.y > held.y);
		// The pet is moved off the stand before release, so that the walk back can be checked.
		s.pet.transform.position = new Vector3(3, 0, 0.5f);
		// Release frees the joint, lets the puppet get up and drops the solver to 2 iterations.
		// The mapping weight stays 1 for about a second, then falls to 0, and the nav agent starts
		// the walk to the stand.
		Host.Release(KeyCode.Mouse0); Host.Step();
		Assert.Null(target.connectedBody);
		Assert.True(behaviour.canGetUp);
		Assert.Equal(2, puppet.solverIterationCount);
		Host.Run(0.9f);
		Assert.Equal(1f, puppet.mappingWeight);
		Host.Run(0.2f);
		Assert.Equal(0f, puppet.mappingWeight);
		Assert.True(panda.MoveToStand && panda.PlayerNav.enabled);
		// About a second later the walk has ended and DragLeftHand fires for the first tip.
		Host.Run(1f);
		Assert.False(panda.MoveToStand);
		Assert.Equal("DragLeftHand", s.animator.firedTriggers.Last());
		// Each ActionEnd moves on to the next of the four tips. After the fourth, the guide ends,
		// GuideDrag is saved as 1, the main panel shows and isMove clears; a later fight click
		// then plays OtherAction3 with the fight clip.
		panda.ActionEnd();
		Assert.Equal("right hand", root.GetComponentInChildren<UILabel>().text);
		panda.ActionEnd(); panda.ActionEnd(); panda.ActionEnd();
		Assert.False(panda.IsGuide);
		Assert.Equal(1, PlayerPrefs.GetInt("GuideDrag"));
		Assert.True(main.gameObject.activeSelf);
		Assert.False(s.control.isMove);
		UIEventListener.Get(fight).onClick(fight);
		Assert.Equal("OtherAction3", s.animator.firedTriggers.Last());
		Assert.Same(panda.FightClip, s.voice.clip);

		// Grabbing again within a second of letting go holds on past that second.
		Host.Pointer(at); Host.Press(KeyCode.Mouse0); Host.Step();
		// Letting go and grabbing again 0.5 s later keeps the hold: one second into the second
		// grab, later than the point where the weight fell to 0 after the first drag, the joint is
		// still bound and the weight is still 1.
		Host.Pointer(at + new Vector3(0, 20)); Host.Run(0.1f);
		Host.Release(KeyCode.Mouse0); Host.Step();
		Host.Run(0.5f);
		Host.Pointer(at); Host.Press(KeyCode.Mouse0); Host.Step();
		Host.Pointer(at + new Vector3(0, 20)); Host.Run(1f);
		Assert.Same(handBody, target.connectedBody);
		Assert.Equal(1f, puppet.mappingWeight);
	}
}
