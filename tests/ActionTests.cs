/*
 * xUnit tests that drive the pet's special actions frame by frame through Host and check props,
 * sounds, animator flags, the camera and positions at set times. Most tests build a PetScene with
 * Pet, which steps it once, add the action's component through Make.Thing, and step once more.
 * They then press an action button with Act and advance time with Host.Run, Host.Step or Until.
 * Many also call EnterScreen in the middle of an action and check that it is cancelled and that
 * the next run behaves as the first.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class ActionTests
{
	/// <summary>
	/// The running test's scene, set by Pet or directly by tests that build their own PetScene; Act
	/// reads its control.
	/// </summary>
	PetScene s;
	/// <summary>
	/// xUnit makes a new instance for each test, so Host and these PlayerPrefsKey values are reset
	/// before every test.
	/// </summary>
	public ActionTests() { Host.Reset(); PlayerPrefsKey.MoreCloseTime = -10f; PlayerPrefsKey.GameSceneAdsShowNum = 0; PlayerPrefsKey.GameSceneAdsShowNumMax = 2; }

	/// <summary>
	/// Gives n distinct clips named clip0 to clip(n-1); Clips(0) gives an empty array.
	/// </summary>
	static AudioClip[] Clips(int n) { return Enumerable.Range(0, n).Select(i => Make.Clip("clip" + i)).ToArray(); }
	static DOTweenPath Path(params Vector3[] wps) { var p = Make.Thing<DOTweenPath>(); p.wps.AddRange(wps); return p; }
	/// <summary>
	/// A panel named Prop with an Animator, so tests can check both whether it shows and which
	/// triggers it received.
	/// </summary>
	static GameObject Prop() { var p = Make.Panel("Prop"); p.AddComponent<Animator>(); return p; }
	/// <summary>
	/// The world heading in degrees; tests compare it with a rounding precision, so 179.6 passes as
	/// 180 at precision 0.
	/// </summary>
	static float Yaw(Transform t) { return t.rotation.eulerAngles.y; }

	PetScene Pet(PlayerAniController.PlayerType type = PlayerAniController.PlayerType.Dog)
	{
		s = new PetScene(type);
		Host.Step();
		return s;
	}
	/// <summary>
	/// Passes the number as text to ClickAniButton, so Act(4) clicks "4".
	/// </summary>
	void Act(int n) { s.control.ClickAniButton(n.ToString()); }
	/// <summary>
	/// Checks done before every step and fails once t reaches limit. Because t counts 0.02 per step
	/// whatever Host.Step advances, the default limit of 30 allows 1500 steps.
	/// </summary>
	void Until(System.Func<bool> done, float limit = 30f) { for (float t = 0; !done(); t += 0.02f) { Assert.True(t < limit, "timed out"); Host.Step(); } }

	[Fact]
	public void A_prop_shows_with_its_timed_clips_and_camera_flight_then_hides()
	{
		Pet();
		var camStart = s.cam.transform.position;
		var prop = Prop();
		var items = Make.Thing<MoveItems2>(m =>
		{
			m.ChildItem = prop; m.ChildAni = prop.GetComponent<Animator>(); m.Clips = Clips(2); m.ClipTime = new[] { 0.5f, 1.5f };
			m.IsCameraMove = true; m.Movetarget = Make.At(0, 3, -4, 20); m.DelayTime = 1f; m.MoveCameraTime = 1f; m.DelayBackTime = 3f; m.MoveTime = 8f;
		});
		Host.Step();
		Act(4);
		Assert.True(prop.activeSelf);
		Assert.Equal("Play", prop.GetComponent<Animator>().firedTriggers.Last());
		// Times add up from the press: 0.6 s here, then 2.1 s and 5.2 s, against clip times of 0.5
		// s and 1.5 s.
		Host.Run(0.6f);
		Assert.Same(items.Clips[0], s.voice.clip);
		Host.Run(1.5f);
		Assert.Same(items.Clips[1], s.voice.clip);
		// Exact equality, so by 2.1 s the camera must already sit on Movetarget, not be on its way
		// there.
		Assert.Equal(new Vector3(0, 3, -4), s.cam.transform.position);
		// Precision 1 rounds both values to one decimal, so 19.96 passes and 19.9 fails.
		Assert.Equal(20f, Yaw(s.cam.transform), 1);
		Assert.True(prop.activeSelf);
		Host.Run(3.1f);
		Assert.Equal(camStart, s.cam.transform.position);
		Assert.False(prop.activeSelf);

		// A second run is cut off by action 3 after 1.5 s. The prop must hide and the camera be at
		// its start at once, and still be there 3 s later, so nothing left from the cut run moves
		// it.
		Act(4);
		Host.Run(1.5f);
		Act(3);
		Assert.False(prop.activeSelf);
		Assert.Equal(camStart, s.cam.transform.position);
		Host.Run(3f);
		Assert.Equal(camStart, s.cam.transform.position);
	}

	[Fact]
	public void Delayed_juggling_and_mirror_props_start_late_hide_after_their_time_and_cancel_on_the_entrance()
	{
		Pet();
		var late = Prop(); var juggle = Prop(); var mirror = Prop();
		var items3 = Make.Thing<MoveItems3>(m => { m.ChildItem = late; m.ChildAni = late.GetComponent<Animator>(); m.Clips = Clips(1); m.ClipTime = new[] { 0.5f }; m.DelayStart = 1f; m.MoveTime = 3f; m.CurrentAniType = 4; });
		var clown = Make.Thing<MoveItemClownJuggle>(m => { m.ChildItem = juggle; m.ChildAni = juggle.GetComponent<Animator>(); m.Clips = Clips(1); m.ClipTime = new[] { 0.2f }; m.MoveTime = 3f; m.CurrentAniType = 5; });
		var mirrors = Make.Thing<MoveMirror>(m => { m.ChildItem = mirror; m.MoveTime = 3f; m.CurrentAniType = 6; });
		Host.Step();
		// The delayed prop must be hidden at the press and showing by 1.1 s. Its 0.5 s clip is
		// checked at 1.6 s, and the prop must be gone at 4.6 s.
		Act(4);
		Assert.False(late.activeSelf);
		Host.Run(1.1f);
		Assert.True(late.activeSelf);
		Host.Run(0.5f);
		Assert.Same(items3.Clips[0], s.voice.clip);
		Host.Run(3f);
		Assert.False(late.activeSelf);

		Act(5);
		Assert.True(juggle.activeSelf);
		Assert.Equal("Juggle", s.animator.firedTriggers.Last());
		Host.Run(0.3f);
		Assert.Same(clown.Clips[0], s.voice.clip);
		// Action 6 hides the juggling prop and puts a copy of the mirror's prop as the mirror's
		// first child, named as Instantiate names copies.
		Act(6);
		Assert.False(juggle.activeSelf);
		var copy = mirrors.transform.GetChild(0).gameObject;
		Assert.Equal("Prop(Clone)", copy.name);
		Assert.True(copy.activeSelf);
		s.control.EnterScreen();
		Host.Step();
		// This == is UnityEngine.Object's equality, which is true for a destroyed object, so it
		// checks that the entrance destroyed the copy. A step runs first because Unity's Destroy
		// takes effect only after the frame.
		Assert.True(copy == null);
		Act(6);
		Host.Run(3.1f);
		// A copy from a full 3 s run must also be gone by 3.1 s, leaving the mirror with no
		// children.
		Assert.Equal(0, mirrors.transform.childCount);
	}

	[Fact]
	public void The_parrots_diamond_replaces_the_prop_and_never_outlives_the_run()
	{
		Pet(PlayerAniController.PlayerType.ParrotCouple);
		var prop = Prop(); var diamond = Make.Panel("Diamond");
		var four = Make.Thing<MoveItemParrotFour>(m => { m.ChildItem = prop; m.ChildAni = prop.GetComponent<Animator>(); m.Diamond = diamond; m.MoveTime = 6f; m.ShowDiamondTime = 4f; });
		Host.Step();
		Act(4);
		Assert.True(prop.activeSelf);
		// At 4.1 s the diamond has replaced the prop, and at 6.1 s, past the 6 s run, the diamond
		// is hidden too.
		Host.Run(4.1f);
		Assert.True(diamond.activeSelf);
		Assert.False(prop.activeSelf);
		Host.Run(2f);
		Assert.False(diamond.activeSelf);

		// With the diamond due exactly when the run ends (both 10 s), neither the diamond nor the
		// prop may be showing 10.5 s later.
		four.MoveTime = four.ShowDiamondTime = 10f;
		Act(3); Act(4);
		Host.Run(10.5f);
		Assert.False(diamond.activeSelf);
		Assert.False(prop.activeSelf);
	}

	[Fact]
	public void Walks_go_out_and_back_turn_to_the_front_and_the_fox_may_open_more()
	{
		Pet(PlayerAniController.PlayerType.Fox);
		var more = Make.Thing<UIShowMore>(m => m.MorePanel = Make.Panel("More"));
		PlayerPrefsKey.changeMoreNumber = 0; PlayerPrefsKey.changeMoreShowAdsNumber = 0;
		var item = Make.Panel("Item");
		var fox = Make.Thing<MoveCatFox>(m => { m.Item = item; m.FoxMovePos = Make.At(4, 0, 4); m.FoxIdlePos = Make.At(0, 0, 1); m.FoxMoveTime = 1f; m.FoxBackTime = 6f; m.MoveTime = 14f; m.Clips = Clips(0); });
		Host.Step();
		Act(4);
		Assert.True(item.activeSelf);
		// At 4.5 s the fox is walking and within 1 unit of FoxMovePos. By 11.5 s it is within 0.2
		// of FoxIdlePos, facing yaw 180 and no longer walking.
		Host.Run(4.5f);
		Assert.True(s.animator.GetBool("Action2_Move"));
		Assert.True(Vector3.Distance(s.pet.transform.position, new Vector3(4, 0, 4)) < 1f);
		Host.Run(7f);
		Assert.True(Vector3.Distance(s.pet.transform.position, new Vector3(0, 0, 1)) <= 0.2f);
		Assert.Equal(180f, Yaw(s.pet.transform), 0);
		Assert.False(s.animator.GetBool("Action2_Move"));
		// At 14.1 s, past MoveTime 14, the item is hidden and the More panel has opened.
		Host.Run(2.6f);
		Assert.False(item.activeSelf);
		Assert.True(more.MorePanel.activeSelf);

		var ape = Make.Thing<MoveKingKong2>(m => { m.Item = Make.Panel("Banana"); m.FoxMovePos = Make.At(-4, 0, 4); m.FoxIdlePos = Make.At(0, 0, 1); m.FoxMoveTime = 0.5f; m.FoxBackTime = 5f; m.MoveTime = 12f; m.Clips = Clips(0); m.CurrentAniType = 2; });
		Host.Step();
		// The ape's walk, action 2, is checked in the same way at 4.4 s and 11.4 s, and action 3
		// must then hide its banana.
		Act(2);
		Host.Run(4.4f);
		Assert.True(Vector3.Distance(s.pet.transform.position, new Vector3(-4, 0, 4)) < 1f);
		Host.Run(7f);
		Assert.True(Vector3.Distance(s.pet.transform.position, new Vector3(0, 0, 1)) <= 0.2f);
		Assert.Equal(180f, Yaw(s.pet.transform), 0);
		Act(3);
		Assert.False(ape.Item.activeSelf);

		// The entrance cancels a walk: the prop goes and the walk stops.
		foreach (var (n, prop) in new[] { (4, item), (2, ape.Item) })
		{
			// No Host.Step comes between EnterScreen and the check, so hiding the prop and
			// clearing Action2_Move must happen inside the call itself.
			Act(n);
			Host.Run(1.5f);
			Assert.True(prop.activeSelf && s.animator.GetBool("Action2_Move"));
			s.control.EnterScreen();
			Assert.False(prop.activeSelf || s.animator.GetBool("Action2_Move"));
		}
	}

	[Fact]
	public void Jumps_rise_to_7_fall_to_minus_0_8_and_the_apes_landing_shakes_the_camera()
	{
		Pet(PlayerAniController.PlayerType.KingKong);
		var shaker = s.cam.gameObject.AddComponent<ShakeCamera>();
		var item = Make.Panel("Dust");
		Make.Thing<MoveFoxJump>(m => { m.Clips = Clips(0); m.CurrentAniType = 3; });
		Make.Thing<MoveKingKong>(m => { m.CameraShake = shaker; m.Item = item; m.Clips = Clips(0); });
		Host.Step();
		Act(3);
		float top = 0;
		// Until checks before each step, so top holds the highest height seen once per frame, up
		// to and including the frame where Land first turns true.
		Until(() => { top = Mathf.Max(top, s.pet.transform.localPosition.y); return s.animator.GetBool("Land"); });
		// The rise must reach 7 and may overshoot it by at most 0.2 between frames; the landing
		// frame must sit between -0.9 and -0.8.
		Assert.InRange(top, 7f, 7.2f);
		Assert.InRange(s.pet.transform.localPosition.y, -0.9f, -0.8f);
		Assert.True(s.animator.GetBool("Fall"));
		Host.Run(1.1f);
		Assert.False(s.animator.GetBool("Land"));
		Assert.False(item.activeSelf);

		s.control.ResetPlayerIdlePos();
		var camRest = s.cam.transform.position;
		Act(4);
		Until(() => s.animator.GetBool("Land"));
		Assert.True(item.activeSelf);
		// One step after landing, the camera must have left its rest place; 1.1 s later it must be
		// back there with the dust hidden.
		Host.Step();
		Assert.NotEqual(camRest, s.cam.transform.position);
		Host.Run(1.1f);
		Assert.Equal(camRest, s.cam.transform.position);
		Assert.False(item.activeSelf);

		// The entrance in the second after landing still hides the dust and clears the landing.
		Act(4);
		Until(() => s.animator.GetBool("Land"));
		// EnterScreen is called on the landing frame itself, with no step before the check.
		s.control.EnterScreen();
		Assert.False(item.activeSelf || s.animator.GetBool("Land") || s.animator.GetBool("Fall"));
	}

	[Fact]
	public void The_swing_runs_its_steps_and_a_second_swing_swings_as_long()
	{
		Pet(PlayerAniController.PlayerType.KingKong);
		var vine = Make.Panel("Vine", false); vine.AddComponent<Animator>();
		var hands = Make.Thing<MoveKingKongHand>(h => { h.animator = s.animator; h.LeftHandPos = Make.At(0, 3, 0); h.RightHandPos = Make.At(0, 3, 0); });
		var swing = Make.Thing<MoveKingKong5>(m =>
		{
			m.HandControl = hands; m.CameraShake = s.cam.gameObject.AddComponent<ShakeCamera>(); m.Item = vine; m.ItemAni = vine.GetComponent<Animator>(); m.ItemEffect = Make.Panel("Effect");
			m.PlayerParent = Make.At(0, 0, 3); m.PlayerIdleParent = null; m.IdlePos = Make.At(0, 0, 1, 180); m.MovePos = Make.At(3, 0, 1); m.SwingPos = Make.At(0, 0, 3);
			m.AudioMusic = m.gameObject.AddComponent<AudioSource>(); m.AudioMusic.clip = Make.Clip("music"); m.Clips = Clips(4);
		});
		Host.Step();
		// Runs one full swing and returns the seconds between the hands' IK switching on and off,
		// measured with Time.time, so it is accurate to about one frame.
		float SwingRun()
		{
			Act(4);
			Assert.True(vine.activeSelf);
			Assert.Same(swing.Clips[0], s.voice.clip);
			Until(() => s.animator.GetBool("action5_step"));
			Until(() => hands.IsSetIK);
			// While the hands hold on, the pet hangs under PlayerParent. After the roll it has no
			// parent, as PlayerIdleParent was set to null above.
			Assert.Same(swing.PlayerParent, s.pet.transform.parent);
			Assert.True(vine.GetComponent<Animator>().GetBool("Move"));
			float start = Time.time;
			Until(() => !hands.IsSetIK);
			float swung = Time.time - start;
			Assert.True(s.animator.GetBool("action5_roll"));
			Assert.Null(s.pet.transform.parent);
			Until(() => s.animator.GetBool("action5_land"));
			Assert.True(swing.ItemEffect.activeSelf);
			Until(() => !swing.ItemEffect.activeSelf);
			Assert.False(s.animator.GetBool("action5_move"));
			// Exact equality: the swing must end with the pet exactly on the idle position.
			Assert.Equal(s.idlePos.position, s.pet.transform.position);
			return swung;
		}
		float first = SwingRun();
		// The first swing must last 7.9 to 8.3 s, and later swings must match it to one decimal;
		// for example, 8.04 and 7.96 both round to 8.0.
		Assert.InRange(first, 7.9f, 8.3f);
		Assert.Equal(first, SwingRun(), 1);

		// The entrance mid-swing takes the vine, the music and the hands away and lets the ape go;
		// the next swing swings as long.
		Act(4);
		Until(() => hands.IsSetIK);
		s.control.EnterScreen();
		// Checked straight after EnterScreen in the middle of a swing: the vine is hidden, the
		// music stopped, the IK off and the pet no longer under PlayerParent.
		Assert.False(vine.activeSelf || swing.AudioMusic.isPlaying || hands.IsSetIK);
		Assert.NotSame(swing.PlayerParent, s.pet.transform.parent);
		Assert.Equal(first, SwingRun(), 1);
	}

	[Fact]
	public void The_climb_walks_climbs_falls_after_4_5_s_lands_and_walks_back()
	{
		Pet(PlayerAniController.PlayerType.KingKong);
		var tree = Make.Thing<MoveKingKongTree>(m =>
		{
			m.CameraShake = s.cam.gameObject.AddComponent<ShakeCamera>(); m.Item = Make.Panel("Tree"); m.ItemEffect = Make.Panel("Dust");
			m.PlayerMovePos = Make.At(2, 0, 1); m.PlayerHandPos = Make.At(2, 3, 1); m.PlayerIdlePos = Make.At(0, 0, 1); m.MoveTime = 20f;
			m.AudioMusic = m.gameObject.AddComponent<AudioSource>(); m.AudioMusic.clip = Make.Clip("music"); m.Clips = Clips(5);
		});
		Host.Step();
		Act(4);
		Assert.True(tree.Item.activeSelf);
		Until(() => s.animator.GetBool("action4_Ledge"));
		// Records Time.time when Ledge first shows; action4_down must follow about 4.5 s later,
		// compared after rounding to one decimal.
		float climbed = Time.time;
		Host.Run(0.2f);
		Assert.Same(tree.Clips[1], s.voice.clip);
		Until(() => s.animator.GetBool("action4_down"));
		Assert.Equal(4.5f, Time.time - climbed, 1);
		Assert.False(tree.Item.activeSelf);
		// After the tree hides, the dust shows with the fourth clip. The walk back then turns on
		// and off, ending within 0.2 of PlayerIdlePos and facing yaw 180.
		Until(() => tree.ItemEffect.activeSelf);
		Assert.Same(tree.Clips[3], s.voice.clip);
		Until(() => s.animator.GetBool("action4_move"));
		Until(() => !s.animator.GetBool("action4_move"));
		Assert.True(Vector3.Distance(s.pet.transform.position, new Vector3(0, 0, 1)) <= 0.2f);
		Assert.Equal(180f, Yaw(s.pet.transform), 0);

		// The entrance during the fall resets every phase, so the next climb does not land at once.
		Act(3); Act(4);
		Until(() => s.animator.GetBool("action4_down"));
		s.control.EnterScreen();
		Assert.False(s.animator.GetBool("action4_down") || s.animator.GetBool("action4_Ledge") || tree.AudioMusic.isPlaying);
		Act(4);
		Until(() => s.animator.GetBool("action4_Ledge"));
		// In the next climb, 0.2 s after Ledge, the dust must still be hidden, which shows that
		// this climb did not jump straight to its landing.
		Host.Run(0.2f);
		Assert.False(tree.ItemEffect.activeSelf);
	}

	[Fact]
	public void Path_tricks_follow_their_paths_bounce_at_their_waypoints_and_come_back()
	{
		Pet(PlayerAniController.PlayerType.Elephant);
		var ball = Make.Panel("Ball"); ball.AddComponent<Animator>();
		var ride = Make.Thing<MoveItemEleBall>(m =>
		{
			m.ChildItem = ball; m.ChildItemAni = ball.GetComponent<Animator>(); m.StartPos = Make.At(0, 0, 0); m.Bounce = Make.Clip("bounce"); m.MoveSound = Make.Clip("roll");
			// For i = 1 to 7, x is 0.2i; heights are 0.5, 1 and 1.5 for i = 1 to 3, then 7 - i
			// gives 3, 2, 1 and 0, so the path climbs and ends on the ground at x = 1.4.
			m.PathStart = Path(Enumerable.Range(1, 7).Select(i => new Vector3(i * 0.2f, i < 4 ? i * 0.5f : 7 - i, 1)).ToArray());
			m.PathMove = Path(new Vector3(3, 0, 3), new Vector3(0, 0, 5)); m.ItemMove = Path(new Vector3(3, 0, 3), new Vector3(0, 0, 5));
		});
		// The scene's entrance, subscribed on its Awake before the trick starts.
		Make.Thing<MovePrologue>(m => { m.playerControl = s.control; m.StartPos = Make.At(4, 0, 4); m.Path = Path(new Vector3(2, 0, 2.5f), new Vector3(0, 0, 1)); m.MoveTime = 2f; });
		Host.Step();
		Act(4);
		Assert.True(ball.activeSelf && s.control.isMove);
		// At 0.5 s the pet is above 0.5. At 1.1 s the ball has bounced and the roll has begun with
		// its sound.
		Host.Run(0.5f);
		Assert.True(s.pet.transform.position.y > 0.5f);
		Host.Run(0.6f);
		Assert.Equal("Bounce", ball.GetComponent<Animator>().firedTriggers.Last());
		Assert.True(s.animator.GetBool("Move"));
		Assert.Same(ride.MoveSound, s.voice.clip);
		var rolled = s.pet.transform.position;
		var ballAt = ball.transform.position;
		// In the next second both the pet and the ball must move more than 1 unit, and by 6.1 s
		// everything is back at idle.
		Host.Run(1f);
		Assert.True(Vector3.Distance(s.pet.transform.position, rolled) > 1f);
		Assert.True(Vector3.Distance(ball.transform.position, ballAt) > 1f);
		Host.Run(4f);
		Assert.Equal(s.idlePos.position, s.pet.transform.position);
		Assert.False(ball.activeSelf || s.control.isMove);

		// The entrance stops a running trick at once and walks the pet in: no roll follows.
		Act(3); Act(4);
		Host.Run(0.5f);
		s.control.EnterScreen();
		// The entrance runs from (4,0,4) through (2,0,2.5) to (0,0,1) over 2 s, so 1 s into it the
		// pet is expected with x between 0.5 and 3 and y within 0.05 of 0.
		Host.Run(1f);
		var at = s.pet.transform.position;
		Assert.True(at.x < 3f && at.x > 0.5f && Mathf.Abs(at.y) < 0.05f, "not on the entrance path: " + at);
		Assert.False(s.animator.GetBool("Move"));
		Assert.False(ball.activeSelf);
	}

	[Fact]
	public void The_lion_bounces_on_the_trampoline_three_times_then_walks_back_in()
	{
		Pet(PlayerAniController.PlayerType.ThreeLion);
		var pad = Make.Panel("Trampoline"); pad.AddComponent<Animator>();
		var lion = Make.Thing<MoveItemLionJump>(m =>
		{
			m.ChildItem = pad; m.ChildItemAni = pad.GetComponent<Animator>(); m.StartPos = Make.At(3, 0, 3); m.Bounce = Make.Clip("bounce"); m.JumpSounds = Make.Clip("jump");
			// Six waypoints at heights 1, 2, 0, 1, 2, 0 (i mod 3), with z moving from 1.1 to 1.6.
			m.PathStart = Path(Enumerable.Range(1, 6).Select(i => new Vector3(0, i % 3, 1 + i * 0.1f)).ToArray());
			m.PathUp = Path(new Vector3(0, 2, 1.6f)); m.PathDown = Path(new Vector3(0, 1, 1.6f), new Vector3(0, 0.5f, 1.6f), new Vector3(0, 0, 1.6f));
			m.PathOut = Path(new Vector3(2, 0, 2)); m.PathIn = Path(new Vector3(1, 0, 1.5f), new Vector3(0, 0, 1));
		});
		Host.Step();
		Act(4);
		// The jump sound must already be among the voice's one-shots at the press.
		Assert.Contains(lion.JumpSounds, s.voice.oneShots);
		Host.Run(1.1f);
		Assert.Equal("Bounce", pad.GetComponent<Animator>().firedTriggers.Last());
		// By 3.2 s the pet has had two Jump triggers and the pad three triggers in all. By 3.8 s
		// the pad is hidden and the pet is moving, and by 8.9 s the lion is exactly at idle.
		Host.Run(2.1f);
		Assert.Equal(2, s.animator.firedTriggers.Count(t => t == "Jump"));
		Assert.Equal(3, pad.GetComponent<Animator>().firedTriggers.Count);
		Host.Run(0.6f);
		Assert.True(s.animator.GetBool("Move"));
		Assert.False(pad.activeSelf);
		Host.Run(5.1f);
		Assert.Equal(s.idlePos.position, s.pet.transform.position);
		Assert.False(s.control.isMove);

		// The entrance during the bounces stops them: the lion stays where it was put and bounces no more.
		Act(4);
		Host.Run(1.6f);
		s.control.EnterScreen();
		// The count is taken right after the entrance and compared 1 s later, so earlier bounces
		// do not affect the check; the lion must not move during that second either.
		int bounces = pad.GetComponent<Animator>().firedTriggers.Count;
		var start = s.pet.transform.position;
		Host.Run(1f);
		Assert.Equal(start, s.pet.transform.position);
		Assert.Equal(bounces, pad.GetComponent<Animator>().firedTriggers.Count);
	}

	[Fact]
	public void The_t_rex_roars_under_a_6_s_shake_and_walks_back()
	{
		Pet(PlayerAniController.PlayerType.Tyrannosaurus);
		var shaker = s.cam.gameObject.AddComponent<ShakeCamera>();
		var camRest = s.cam.transform.position;
		Make.Thing<MoveItemTyran1>(m => { m.CameraShake = shaker; m.Target = Make.At(0, 0, 4); m.IdlePos = Make.At(0, 0, 1); m.Clips = Clips(0); m.MaxRoraingTime = 4f; m.CurrentAniType = 1; });
		Host.Step();
		Act(1);
		// Action1_Back must be set by the press itself, before any step.
		Assert.True(s.animator.GetBool("Action1_Back"));
		Until(() => s.animator.GetBool("Action1_Roaring"));
		// The roar starts within 0.5 of Target, with the camera shaking.
		Assert.True(Vector3.Distance(s.pet.transform.position, new Vector3(0, 0, 4)) <= 0.5f);
		Assert.NotEqual(camRest, s.cam.transform.position);
		Until(() => !s.animator.GetBool("Action1_Roaring"));
		// One step after Action1_Roaring clears, the camera must be exactly back at rest.
		Host.Step();
		Assert.Equal(camRest, s.cam.transform.position);
		Until(() => !s.animator.GetBool("Action1_Back"));
		Assert.True(Vector3.Distance(s.pet.transform.position, new Vector3(0, 0, 1)) <= 0.2f);
	}

	[Fact]
	public void The_rock_appears_shatters_into_pushed_pieces_and_is_gone_after_its_time()
	{
		Pet(PlayerAniController.PlayerType.Tyrannosaurus);
		// Resources.Load gives a blank GameObject named Stone, so the test adds the rock's parts
		// itself: an inactive DestroyEffect, three pieces at x = -1, 0 and 1, and a rendered
		// Destroy part.
		var rock = Resources.Load<GameObject>("Stone");
		rock.AddComponent<MeshFilter>();
		Make.Path(rock, "DestroyEffect").SetActive(false);
		for (int i = 0; i < 3; i++) { var piece = Make.Path(rock, "Piece" + i); piece.AddComponent<MeshFilter>(); piece.transform.localPosition = new Vector3(i - 1, 1, 0); }
		Make.Path(rock, "Destroy").AddComponent<MeshFilter>().gameObject.AddComponent<MeshRenderer>();
		var spawner = Make.Thing<MoveItemTyran6>(m => { m.CameraShake = s.cam.gameObject.AddComponent<ShakeCamera>(); m.StonePrefab = rock; m.StonePos = new Vector3(0, 0, 2); m.DestroyTime = 1f; m.MoveTime = 9f; m.Clips = Clips(0); m.CurrentAniType = 6; });
		Host.Step();
		Act(6);
		// The spawned copy is read from ChildItem and must hang under the spawner.
		var stone = spawner.ChildItem;
		Assert.Equal("Stone(Clone)", stone.name);
		Assert.Same(spawner.transform, stone.transform.parent);
		Host.Run(1.1f);
		Assert.True(stone.transform.Find("DestroyEffect").gameObject.activeSelf);
		// Every Rigidbody in the scene is counted, and each one must sit at the root, moving
		// upward and spinning.
		var pieces = Object.FindObjectsOfType<Rigidbody>();
		Assert.Equal(4, pieces.Length);
		Assert.All(pieces, p => Assert.Null(p.transform.parent));
		Assert.All(pieces, p => Assert.True(p.velocity.y > 0f && p.angularVelocity != Vector3.zero));
		Assert.False(GameObject.Find("Destroy").GetComponent<MeshRenderer>().enabled);
		// At 7.3 s the only Rigidbody left is the stone's own and the stone still exists; by 9.3
		// s, past MoveTime 9, it is destroyed.
		Host.Run(6.2f);
		Assert.Equal(new[] { stone }, Object.FindObjectsOfType<Rigidbody>().Select(p => p.gameObject));
		Assert.True(stone != null);
		Host.Run(2f);
		Assert.True(stone == null);
	}

	[Fact]
	public void Entrances_walk_their_path_to_the_idle_place_and_the_t_rex_shakes_and_roars()
	{
		PetScene pet = null;
		MovePrologueTyran rex = null;
		// The entrance is built in PetScene's setup callback rather than after Pet(), which has
		// already stepped once; rex is assigned there.
		pet = s = new PetScene(PlayerAniController.PlayerType.Tyrannosaurus, p =>
		{
			p.control.CurrentScene = PlayerAniController.SceneType.KitchenRoom;
			rex = Make.Thing<MovePrologueTyran>(m =>
			{
				m.playerControl = p.control; m.CameraShake = p.cam.gameObject.AddComponent<ShakeCamera>(); m.StartPos = Make.At(-5, 0, 6);
				m.Path = Path(new Vector3(-2, 0, 4), new Vector3(0, 0, 2)); m.EnterSound = Make.Clip("enter"); m.RoarSound = Make.Clip("roar"); m.MoveTime = 3f; m.RoarDelayTime = 1f;
			});
		});
		var camRest = s.cam.transform.position;
		Host.Step();
		// After the first step the entrance is already running: Prologue is set, the enter sound
		// is playing and the camera is shaken.
		Assert.True(s.animator.GetBool("Prologue"));
		Assert.Same(rex.EnterSound, s.voice.clip);
		Assert.NotEqual(camRest, s.cam.transform.position);
		Host.Run(1.5f);
		Assert.True(s.pet.transform.position.x > -5f && s.pet.transform.position.x < 0f);
		// At 3.1 s the 3 s walk is over and the pet is exactly at idle; the roar is checked 1 s
		// after that.
		Host.Run(1.6f);
		Assert.False(s.animator.GetBool("Prologue"));
		Assert.Equal(s.idlePos.position, s.pet.transform.position);
		Host.Run(1f);
		Assert.Same(rex.RoarSound, s.voice.clip);

		// A second scene within the same test: Host.Reset runs first, and the dog's entrance is
		// built in the setup callback.
		Host.Reset();
		s = new PetScene(PlayerAniController.PlayerType.Dog, p => Make.Thing<MovePrologue>(m => { m.playerControl = p.control; m.StartPos = Make.At(4, 0, 4); m.Path = Path(new Vector3(1, 0, 2)); m.MoveTime = 2f; }));
		Host.Run(1f);
		Assert.True(s.animator.GetBool("Prologue"));
		// The entrance is still running at 1 s and done at 2.1 s, past its 2 s MoveTime.
		Host.Run(1.1f);
		Assert.False(s.animator.GetBool("Prologue"));
		Assert.Equal(s.idlePos.position, s.pet.transform.position);
	}

	[Fact]
	public void The_mirror_surface_asks_its_camera_to_render_when_drawn()
	{
		var parent = new GameObject("Mirror");
		var surface = Make.Thing<MirrorReflectionScript>();
		surface.transform.SetParent(parent.transform);
		// The reflection camera is a child named ReflectionCamera under the same parent as the
		// surface.
		var cam = Make.Path(parent, "ReflectionCamera").AddComponent<MirrorCameraScript>();
		Host.Step();
		surface.SendMessage("OnWillRenderObject");
		surface.SendMessage("OnWillRenderObject");
		// Each OnWillRenderObject message must cause exactly one render, so two messages give 2.
		Assert.Equal(2, cam.renders);
	}
}
