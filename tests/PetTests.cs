/*
 * Checks PlayerAniController and RepeatStateMachine on the PetScene rig: the entrance, taps and
 * swipes, the head-tap build-up, numbered actions and their ad gating, dragging, and the listen,
 * record and repeat cycle. It also checks the partner parrot, head sounds, animation relays and
 * random parameter behaviours. Listeners attached to the controller's events record the numbers it
 * reports, so tests compare exact sequences. Both constructors reset Host, set the ad count to 0
 * of a limit of 2 and put MoreCloseTime far in the past.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PetTests
{
	public PetTests() { Host.Reset(); PlayerPrefsKey.MoreCloseTime = -10f; PlayerPrefsKey.GameSceneAdsShowNum = 0; PlayerPrefsKey.GameSceneAdsShowNumMax = 2; }

	/// <summary>
	/// Collects the numbers a controller reports: from TouchCall when touches is set, otherwise
	/// from MoveComplete.
	/// </summary>
	static List<int> Listen(PlayerAniController c, bool touches = false)
	{
		var heard = new List<int>();
		if (touches) c.TouchCall += (s, n) => heard.Add(n); else c.MoveComplete += (s, n) => heard.Add(n);
		return heard;
	}

	[Fact]
	public void Entrance_tells_listeners_and_plays_the_start_pose_and_sound()
	{
		List<int> heard = null;
		// The listener is attached inside setup, before the pet is switched on, so the entrance
		// report of -1 is caught.
		var s = new PetScene(setup: p => heard = Listen(p.control));
		// The pet is moved off its spot before the first step. The entrance puts it back at (0, 0,
		// 0.5), fires EnterGame, loads TouchActions[6] on the voice and keeps the screen awake.
		s.pet.transform.localPosition = new Vector3(3, 0, 0);
		Host.Step();
		Assert.Equal(new[] { -1 }, heard);
		Assert.Equal(new Vector3(0, 0, 0.5f), s.pet.transform.localPosition);
		Assert.Contains("EnterGame", s.animator.firedTriggers);
		Assert.Same(s.control.TouchActions[6], s.voice.clip);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
	}

	[Fact]
	public void A_tap_on_a_body_part_plays_its_touch_and_a_swipe_turns_or_flips_the_pet()
	{
		// The wide screen sets the tap threshold that the shaky tap further down relies on.
		Screen.width = 1080;
		var s = new PetScene();
		var touches = Listen(s.control, true);
		Host.Step();
		s.Idle();
		// A tap on Belly reports touch type 2, plays TouchActions[1] and moves the pet to the idle
		// position. Tail reports 8 and Head reports 1.
		s.Tap("Belly");
		Assert.Equal(2, s.animator.GetInteger("TouchType"));
		Assert.Equal("EnterTouch", s.animator.firedTriggers.Last());
		Assert.Same(s.control.TouchActions[1], s.voice.clip);
		Assert.Equal(s.idlePos.position, s.pet.transform.position);
		s.Tap("Tail");
		Assert.Equal(8, s.animator.GetInteger("TouchType"));
		// A shaky tap of 40 px still counts as a tap on a wide screen (threshold 180 px).
		PetScene.Drag(s.ScreenOf("Head") - new Vector3(20, 0), s.ScreenOf("Head") + new Vector3(20, 0));
		Assert.Equal(new[] { 2, 8, 1 }, touches);
		var middle = new Vector3(540, 200);
		// Swipes from screen point (540, 200): left (-300, 50) reports 5, right (300, 0) reports 6
		// and up (20, 400) reports 7.
		PetScene.Drag(middle, middle + new Vector3(-300, 50));
		PetScene.Drag(middle, middle + new Vector3(300, 0));
		PetScene.Drag(middle, middle + new Vector3(20, 400));
		Assert.Equal(new[] { 2, 8, 1, 5, 6, 7 }, touches);
		Assert.Same(s.control.TouchActions[7], s.voice.clip);
		// A long press that barely moves does nothing; nor do touches during a big action.
		PetScene.Drag(middle, middle, 0.5f);
		s.animator.currentState.tag = "BigAction";
		s.Tap("Head");
		// Neither the 0.5 s still press nor the tap during BigAction added a report, so the count
		// stays at six.
		Assert.Equal(6, touches.Count);
	}

	[Fact]
	public void A_press_that_starts_over_the_UI_is_dropped()
	{
		var s = new PetScene();
		var touches = Listen(s.control, true);
		Host.Step();
		s.Idle();
		// An orthographic camera that sees only layer 5 gets UICamera, and a 100 by 100 collider
		// on that layer sits in front of it. The belly tap is dropped while that collider is
		// enabled and counts once it is off.
		var ui = Make.Thing<Camera>(c => { c.orthographic = true; c.cullingMask = 1 << 5; c.transform.position = new Vector3(100, 0, -10); });
		ui.gameObject.AddComponent<UICamera>();
		var button = Make.Thing<BoxCollider>(b => { b.gameObject.layer = 5; b.size = new Vector3(100, 100, 1); b.transform.position = new Vector3(100, 0, 0); });
		s.Tap("Belly");
		Assert.Empty(touches);
		button.enabled = false;
		s.Tap("Belly");
		Assert.Equal(new[] { 2 }, touches);
	}

	[Fact]
	public void Quick_head_taps_build_up_to_one_head_fall()
	{
		// HeadStarAudio is 500 samples at 100 Hz, 5 s long, so it is still the voice clip when
		// checked.
		var s = new PetScene(PlayerAniController.PlayerType.Cat, p =>
		{
			var sound = p.pet.AddComponent<PlayerSoundControl>();
			sound.HeadStarAudio = AudioClip.Create("stars", 500, 1, 100, false);
		});
		Host.Step();
		s.Idle();
		// Five taps 0.3 s apart, then 0.6 s, do not reach a head fall. The sixth tap fires
		// HeadFall once, shows the stars and plays HeadStarAudio; a seventh right after fires no
		// second fall.
		for (int i = 0; i < 5; i++) { s.Tap("Head"); Host.Run(0.3f); }
		Host.Run(0.6f);
		Assert.DoesNotContain("HeadFall", s.animator.firedTriggers);
		s.Tap("Head");
		Host.Run(0.6f);
		Assert.Equal(1, s.animator.firedTriggers.Count(t => t == "HeadFall"));
		Assert.True(s.control.ClickHeadEffect.activeSelf);
		Assert.Same(s.pet.GetComponent<PlayerSoundControl>().HeadStarAudio, s.voice.clip);
		s.Tap("Head");
		Host.Run(0.6f);
		Assert.Equal(1, s.animator.firedTriggers.Count(t => t == "HeadFall"));
	}

	[Fact]
	public void A_numbered_action_plays_its_clip_and_tells_listeners()
	{
		var s = new PetScene(PlayerAniController.PlayerType.Panda);
		var heard = Listen(s.control);
		Host.Step();
		s.Idle();
		// Action 3 sets ActionType 3, fires EnterAction, plays BigActions[2] (one below the
		// number) and reports 3 after the entrance's -1.
		s.control.ClickAniButton("3");
		Assert.Equal(3, s.animator.GetInteger("ActionType"));
		Assert.Equal("EnterAction", s.animator.firedTriggers.Last());
		Assert.Same(s.control.BigActions[2], s.voice.clip);
		Assert.Equal(new[] { -1, 3 }, heard);
		Assert.Equal(s.idlePos.position, s.pet.transform.position);
		// During the entrance the button is ignored.
		s.animator.currentState.tag = "EnterGame";
		s.control.ClickAniButton("4");
		Assert.Equal(new[] { -1, 3 }, heard);
	}

	[Fact]
	public void For_the_listed_pets_actions_20_and_21_and_a_repeat_leave_the_animator_alone()
	{
		var s = new PetScene(PlayerAniController.PlayerType.Dog);
		var heard = Listen(s.control);
		Host.Step();
		s.Idle();
		int before = s.animator.firedTriggers.Count;
		// For the dog, action 20 fires no trigger but is still reported. Action 2 fires one
		// trigger. Action 2 again, while the state is named action2, fires nothing and reports
		// nothing.
		s.control.ClickAniButton("20");
		Assert.Equal(before, s.animator.firedTriggers.Count);
		Assert.Equal(20, heard.Last());
		s.control.ClickAniButton("2");
		Assert.Equal(before + 1, s.animator.firedTriggers.Count);
		s.animator.currentState.name = "action2";
		s.control.ClickAniButton("2");
		Assert.Equal(before + 1, s.animator.firedTriggers.Count);
		Assert.Equal(new[] { -1, 20, 2 }, heard);
	}

	[Fact]
	public void After_the_set_number_of_actions_an_ad_runs_first_and_the_action_follows_it()
	{
		var ads = Make.Ads();
		var s = new PetScene();
		var heard = Listen(s.control);
		Host.Step();
		s.Idle();
		// Count 2 at limit 2 with an interstitial ready: the ad shows first and the action still
		// runs. The count drops to 1 and the limit rises to 3.
		PlayerPrefsKey.GameSceneAdsShowNum = 2;
		ads.IsInterstitialReady = true;
		s.control.ClickAniButton("1");
		Assert.Equal(1, ads.InterstitialsShown);
		Assert.Equal(new[] { -1, 1 }, heard);
		Assert.Equal(1, PlayerPrefsKey.GameSceneAdsShowNum);
		Assert.Equal(3, PlayerPrefsKey.GameSceneAdsShowNumMax);

		// Count 3 at limit 3 with a video ready: the video plays, one interstitial is requested,
		// and the action runs after the skipped video. The limit rises to 4.
		PlayerPrefsKey.GameSceneAdsShowNum = 3;
		ads.IsVideoAdReady = true;
		Advertisement.SetReady("video", ShowResult.Skipped);
		s.control.ClickAniButton("2");
		Assert.Equal(new[] { "video" }, Advertisement.Shown);
		Assert.Equal(1, ads.InterstitialRequests);
		Assert.Equal(2, heard.Last());
		Assert.Equal(4, PlayerPrefsKey.GameSceneAdsShowNumMax);

		// Count 4 with no video ready: the action runs at once and the count goes up to 5.
		PlayerPrefsKey.GameSceneAdsShowNum = 4;
		ads.IsVideoAdReady = false;
		s.control.ClickAniButton("3");
		Assert.Equal(3, heard.Last());
		Assert.Equal(5, PlayerPrefsKey.GameSceneAdsShowNum);
	}

	[Fact]
	public void Dragging_the_pet_stops_the_listening_until_the_drag_ends()
	{
		var s = new PetScene();
		var heard = Listen(s.control);
		Host.Step();
		// A drag sets isMove and stops the repeat machine; ending it returns to PlayAction. Each
		// reports 20 to MoveComplete.
		s.control.StartDrag();
		Assert.Equal(RepeatStateMachine.AnimalsStates.Stop, s.repeat.currentState);
		Assert.True(s.control.isMove);
		s.control.EndDrag();
		Assert.Equal(RepeatStateMachine.AnimalsStates.PlayAction, s.repeat.currentState);
		Assert.Equal(new[] { -1, 20, 20 }, heard);
	}

	/// <summary>
	/// Gives seconds × 10000 values alternating between +level and -level; 0.5 s gives 5000 values,
	/// and 1 s at level 0.5 gives 10000.
	/// </summary>
	static IEnumerable<float> Samples(float seconds, float level) { return Enumerable.Range(0, (int)(seconds * 10000)).Select(i => i % 2 == 0 ? level : -level); }

	[Fact]
	public void The_pet_listens_records_and_repeats_the_players_voice()
	{
		var s = new PetScene();
		var calls = new List<int>();
		s.control.ListenCall += (o, n) => calls.Add(n);
		Host.Step();
		// After the entrance the repeat machine is in PlayAction. Once the pet idles it moves to
		// Idle and the microphone records.
		Host.Run(1f);
		Assert.Equal(RepeatStateMachine.AnimalsStates.PlayAction, s.repeat.currentState);
		s.Idle();
		Host.Step();
		Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, s.repeat.currentState);
		Assert.True(Microphone.IsRecording(null));
		// Setting Idle again while already idle keeps the same recording clip on mic.
		var idleClip = s.mic.clip;
		s.repeat.currentState = RepeatStateMachine.AnimalsStates.Idle;
		Assert.Same(idleClip, s.mic.clip);

		// Half a second of silence, then a second at level 0.5, is fed in. The machine is in
		// Listen by 0.7 s and still at 1.5 s, then in Speak by 2.4 s with the Listen flag off,
		// Speak on and mic playing back.
		Host.FeedMicrophone(Samples(0.5f, 0f).Concat(Samples(1f, 0.5f)));
		Host.Run(0.7f);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Listen, s.repeat.currentState);
		Assert.True(s.animator.GetBool("Listen"));
		Host.Run(0.8f);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Listen, s.repeat.currentState);
		Host.Run(0.9f);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Speak, s.repeat.currentState);
		Assert.False(s.animator.GetBool("Listen"));
		Assert.True(s.animator.GetBool("Speak"));
		Assert.True(s.mic.isPlaying);
		var heard = new float[256];
		float loudest = 0;
		// Up to 60 steps of playback are read; the loudest output value must equal the fed level
		// of 0.5.
		for (int i = 0; i < 60 && s.repeat.currentState.Equals(RepeatStateMachine.AnimalsStates.Speak); i++)
		{
			Host.Step();
			s.mic.GetOutputData(heard, 0);
			loudest = Mathf.Max(loudest, heard.Max());
		}
		Assert.Equal(0.5f, loudest);
		Host.Run(1f);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, s.repeat.currentState);
		Assert.False(s.animator.GetBool("Speak"));
		// Starting two calls before the first 0, ListenCall reports 1, 3, 0, 1, 2, 3, 1, 3.
		Assert.Equal(new[] { 1, 3, 0, 1, 2, 3, 1, 3 }, calls.Skip(calls.IndexOf(0) - 2));
	}

	[Fact]
	public void With_no_pet_in_the_scene_the_voice_is_still_heard_and_repeated()
	{
		// This machine has only an AudioSource, with no controller or animator, and still goes
		// from Idle to Listen to Speak on the same input.
		var repeat = Make.Thing<RepeatStateMachine>(r => r.gameObject.AddComponent<AudioSource>());
		Host.Step();
		repeat.currentState = RepeatStateMachine.AnimalsStates.Idle;
		Host.FeedMicrophone(Samples(0.5f, 0f).Concat(Samples(1f, 0.5f)));
		Host.Run(0.7f);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Listen, repeat.currentState);
		Host.Run(1.7f);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Speak, repeat.currentState);
	}
}

public class PetCompanionTests
{
	public PetCompanionTests() { Host.Reset(); PlayerPrefsKey.MoreCloseTime = -10f; PlayerPrefsKey.GameSceneAdsShowNum = 0; PlayerPrefsKey.GameSceneAdsShowNumMax = 2; }

	[Fact]
	public void The_partner_parrot_mirrors_actions_touches_and_listening()
	{
		// The scene uses the ParrotCouple pet type, and the partner parrot is added after it.
		var s = new PetScene(PlayerAniController.PlayerType.ParrotCouple);
		var parrot = Make.Thing<ParrotPlayer>(p => { p.PlayerAni = p.gameObject.AddComponent<Animator>(); p.StickAni = new GameObject("Stick").AddComponent<Animator>(); });
		// The partner is placed on the idle position as soon as it is created, before any step.
		Assert.Equal(s.idlePos.position, parrot.transform.position);
		Host.Step();
		s.Idle();
		s.control.ClickAniButton("1");
		Assert.Equal(1, parrot.PlayerAni.GetInteger("ActionType"));
		Assert.Equal("EnterAction", parrot.PlayerAni.firedTriggers.Last());
		// Action 1 fires action_1 on the stick; action 3 sets the stick back to idle.
		Assert.Equal("action_1", parrot.StickAni.firedTriggers.Last());
		s.control.ClickAniButton("3");
		Assert.Equal("idle", parrot.StickAni.firedTriggers.Last());
		// While the partner plays a big action, action 5 still sets its ActionType but fires no
		// new EnterAction, so two triggers remain.
		parrot.PlayerAni.currentState.tag = "BigAction";
		s.control.ClickAniButton("5");
		Assert.Equal(5, parrot.PlayerAni.GetInteger("ActionType"));
		Assert.Equal(2, parrot.PlayerAni.firedTriggers.Count);
		// The belly tap's type and the listen and speak flags are all copied onto the partner's
		// animator.
		s.Tap("Belly");
		Assert.Equal(2, parrot.PlayerAni.GetInteger("TouchType"));
		s.control.SetListenState(true);
		Assert.True(parrot.PlayerAni.GetBool("Listen"));
		s.control.SetSpeakState(true);
		Assert.True(parrot.PlayerAni.GetBool("Speak"));
		s.control.SetSpeakState(false);
		Assert.False(parrot.PlayerAni.GetBool("Speak"));
	}

	[Fact]
	public void Head_sounds_depend_on_the_pet()
	{
		var s = new PetScene(PlayerAniController.PlayerType.Cat);
		var sound = s.pet.AddComponent<PlayerSoundControl>();
		sound.ClickHeadAudio = AudioClip.Create("click", 50, 1, 100, false);
		sound.HeadAudio1 = AudioClip.Create("head", 50, 1, 100, false);
		sound.HeadStarAudio = AudioClip.Create("stars", 50, 1, 100, false);
		Host.Step();
		// ClickHeadSound plays its clip as a one-shot, and for the cat HeadSound loads HeadAudio1.
		// For the dog, HeadSound after HeadStarSound leaves HeadStarAudio on the voice.
		sound.ClickHeadSound();
		Assert.Contains(sound.ClickHeadAudio, s.voice.oneShots);
		sound.HeadSound();
		Assert.Same(sound.HeadAudio1, s.voice.clip);
		s.control.CurrentPlayerType = PlayerAniController.PlayerType.Dog;
		sound.HeadStarSound();
		sound.HeadSound();
		Assert.Same(sound.HeadStarAudio, s.voice.clip);
	}

	[Fact]
	public void Animation_relays_and_random_parameters()
	{
		var animator = Make.Thing<Animator>();
		var relay = Make.Thing<AnimationEvent>(e => e.animator = animator);
		// The relay fires the named trigger and sets the named bool on the animator it holds.
		relay.EventCallTrigger("Jump");
		relay.EventCallBool("Sit");
		Assert.Equal("Jump", animator.firedTriggers.Last());
		Assert.True(animator.GetBool("Sit"));

		// Over 60 rounds, RandomBehavior with Range 3 sets PrologueType within 0 to 2 and never
		// repeats the last value. RandomBehavior2 never repeats its Idle value. The
		// MalbersAnimations behaviour with Range 3 must produce exactly 1, 2 and 3.
		var once = ScriptableObject.CreateInstance<RandomBehavior>();
		once.Range = 3;
		var each = ScriptableObject.CreateInstance<RandomBehavior2>();
		each.Range = 2; each.Parameter = "Idle";
		var malbers = ScriptableObject.CreateInstance<MalbersAnimations.RandomBehavior>();
		malbers.Range = 3;
		int last = -1, lastEach = -1;
		var seen = new HashSet<int>();
		for (int i = 0; i < 60; i++)
		{
			once.OnStateMachineEnter(animator, 0);
			int v = animator.GetInteger("PrologueType");
			Assert.InRange(v, 0, 2);
			Assert.NotEqual(last, v);
			last = v;
			each.OnStateEnter(animator, animator.currentState, 0);
			Assert.NotEqual(lastEach, animator.GetInteger("Idle"));
			lastEach = animator.GetInteger("Idle");
			malbers.OnStateMachineEnter(animator, 0);
			seen.Add(animator.GetInteger("IDInt"));
		}
		Assert.Equal(new[] { 1, 2, 3 }, seen.OrderBy(x => x));
	}
}
