/*
 * Drives the park's player, rides, swing, trampoline, snowman, animal AI and intro eagle through
 * simulated frames and input, then checks their state. Walker builds the player that most tests
 * share. Host advances time and feeds stick, key and pointer input, and the components react
 * inside those steps. xUnit builds a new instance of the class for every test, so each test starts
 * after its own Host.Reset.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ParkTests
{
	public ParkTests() { Host.Reset(); }

	/// <summary>
	/// Stick and button input in these tests is set on InControl's active device, and the player's
	/// movement responds to it.
	/// </summary>
	static InputDevice Pad() { return InputManager.ActiveDevice; }


	/// <summary>The walking player, tagged Player, standing on the ground.</summary>
	static PlayerMove Walker()
	{
		// The ground comes first, and the player is placed 0.05 above it so it has something to
		// stand on.
		Make.Ground();
		var go = new GameObject("Player") { tag = "Player" };
		// The player stays inactive while components and references are added and is switched on
		// below, so PlayerMove starts with its audio source, jump clip and both dust objects
		// already set.
		go.SetActive(false);
		go.transform.position = new Vector3(0, 0.05f, 0);
		go.AddComponent<Animator>(); go.AddComponent<Rigidbody>(); go.AddComponent<CapsuleCollider>();
		// The child named Body holds the SkinnedMeshRenderer that Hide and Show switch off and on,
		// as the walking test checks.
		Make.Path(go, "Body").AddComponent<SkinnedMeshRenderer>();
		var move = go.AddComponent<PlayerMove>();
		move.AudioSet = go.AddComponent<AudioSource>(); move.JumpClip = Make.Clip("jump");
		move.DustJump = Make.Panel("Dust"); move.DustDoubleJump = Make.Panel("Dust2");
		go.SetActive(true);
		// One step lets the newly enabled components run their start-up before the test uses the
		// player.
		Host.Step();
		return move;
	}
	static Animator Ani(Component c) { return c.GetComponent<Animator>(); }

	[Fact]
	public void Walking_moves_turns_jumps_double_jumps_and_hides()
	{
		var p = Walker();
		// Half a second of full forward stick must carry the player 4 to 5.5 units along z,
		// roughly 8 to 11 units a second, and set the Move flag.
		Pad().LeftStick.Set(0, 1);
		Host.Run(0.5f);
		Assert.InRange(p.transform.position.z, 4f, 5.5f);
		Assert.True(Ani(p).GetBool("Move"));
		// With full left stick the target yaw is 270, and after half a second the yaw must be
		// between 300 and 320, still turning, while MoveSpeed reads exactly 1 at full tilt.
		Pad().LeftStick.Set(-1, 0);
		Host.Run(0.5f);
		Assert.InRange(p.transform.eulerAngles.y, 300f, 320f);
		Assert.Equal(1f, Ani(p).GetFloat("MoveSpeed"));
		// Turning takes as long at any frame rate.
		Pad().LeftStick.Set(1, 0);
		// The second argument sets the step length, here 0.01 s, so the quarter second runs as 25
		// frames and the yaw must still land between 330 and 340.
		Host.Run(0.25f, 0.01f);
		Assert.InRange(p.transform.eulerAngles.y, 330f, 340f);
		Pad().LeftStick.Set(0, 0);

		// The player is put back on the ground so the first press counts as a jump from standing.
		p.transform.position = new Vector3(0, 0.05f, 0);
		// Press, step, release: the button is held for a single step.
		Pad().Action1.Press(); Host.Step(); Pad().Action1.Release();
		Assert.True(p.IsJump);
		Assert.Equal("Jump", Ani(p).firedTriggers.Last());
		// After 0.3 s the player must be airborne and above 0.5, so the next press is a mid-air
		// jump: JumpCount 2, the DoubleJump trigger and the second dust object.
		Host.Run(0.3f);
		Assert.False(p.currentlyGrounded);
		Assert.True(p.transform.position.y > 0.5f);
		Pad().Action1.Press(); Host.Step(); Pad().Action1.Release();
		Assert.Equal(2, p.JumpCount);
		Assert.Equal("DoubleJump", Ani(p).firedTriggers.Last());
		Assert.True(p.DustDoubleJump.activeSelf);
		// Against something in the air, the stick no longer carries the player on.
		p.SendMessage("OnCollisionStay", new Collision());
		Pad().LeftStick.Set(0, 1);
		// z is read after the collision message, so any drift over the next 0.2 s shows; the
		// comparison is to 3 decimals.
		float z = p.transform.position.z;
		Host.Run(0.2f);
		Assert.Equal(z, p.transform.position.z, 3);
		p.SendMessage("OnCollisionExit", new Collision());
		// Once the contact ends, 0.2 s of forward stick must cover more than 1 unit.
		Host.Run(0.2f);
		Assert.True(p.transform.position.z > z + 1f);

		// Hide must switch off PlayerMove, the touch controls, the body renderer and the Move
		// flag; Show brings back the first three.
		p.Hide();
		Assert.False(p.enabled || TouchManager.ControlsEnabled);
		Assert.False(p.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Assert.False(Ani(p).GetBool("Move"));
		p.Show();
		Assert.True(p.enabled && TouchManager.ControlsEnabled && p.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
	}

	[Fact]
	public void A_ride_costs_10_coins_plays_on_its_own_camera_and_lets_the_player_out()
	{
		// Ads are set up first because the coin shortfall near the end falls back to a rewarded
		// video.
		Make.Ads();
		var p = Walker();
		var cam = Make.Thing<Camera>(c => c.tag = "MainCamera");
		var park = Make.Thing<UIThemePark>(u =>
		{
			u.MainPanel = Make.Panel("Main"); u.PausePanel = Make.Panel("Pause"); u.AdsPanel = Make.Panel("Ads"); u.EnterButton = Make.Panel("Enter");
			u.CoinText = Make.Thing<Text>(); u.MusicSet = Make.Thing<AudioSource>(); u.AudioSet = Make.Thing<AudioSource>(); u.ClickClip = Make.Clip("click");
		});
		// Music starts muted so the checks can show that entering the ride zone unmutes it and
		// that starting the ride mutes it again.
		park.MusicSet.mute = true;
		var ride = Make.Thing<ThemeEnterControl>(t =>
		{
			// With IsAutoExit set, the ride ends by itself after its animation. The clip is 3 s
			// long, and that length sets the timings below.
			t.IsAutoExit = true; t.Sounds = Make.Panel("Sounds"); t.PlayCamera = Make.Panel("RideCamera"); t.ButtonAni = Make.Thing<Animator>();
			t.AniSet = t.gameObject.AddComponent<Animation>(); t.AniSet.clip = new AnimationClip { name = "Ride", length = 3f };
		});
		// The flag is nullable so the test can tell "never called" from a call with false;
		// EnterCall gets true on entry and false when the player leaves.
		bool? riding = null;
		ride.EnterCall = b => riding = b;
		Host.Step();
		// Coins read 50 when nothing is stored, and a ride costs 10, leaving 40 after ClickEnter.
		Assert.Equal("50", park.CoinText.text);
		// The trigger message is sent by hand with the player's collider, without moving the
		// player into the zone.
		ride.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
		Assert.True(park.EnterButton.activeSelf && park.MainPanel.activeSelf && !park.MusicSet.mute);
		park.ClickEnter();
		Assert.Equal("40", park.CoinText.text);
		Assert.True(ride.IsPlay && ride.PlayCamera.activeSelf && ride.Sounds.activeSelf && ride.AniSet.isPlaying);
		Assert.False(cam.gameObject.activeSelf || p.enabled || park.EnterButton.activeSelf);
		Assert.True(park.MusicSet.mute);
		Assert.True(riding);
		ToyScreenTests.Next(3, 0);
		// 3.1 s is just past the 3 s clip, and the ride's button animator has fired Press. One
		// second later the ride has ended, the main camera and walking are back, the Enter button
		// shows again and EnterCall got false.
		Host.Run(3.1f);
		Assert.Equal("Press", ride.ButtonAni.firedTriggers.Last());
		Host.Run(1f);
		Assert.False(ride.IsPlay || ride.PlayCamera.activeSelf);
		Assert.True(cam.gameObject.activeSelf && p.enabled && park.EnterButton.activeSelf);
		Assert.False(riding);
		// An early exit drops the pending auto exit, so a ride entered again runs its full time.
		park.ClickEnter();
		// Timeline from this entry: exit at 1 s, then re-enter at 2.1 s. At 4.5 s after the first
		// entry the second ride must still be playing. A ride ends within about 4.1 s of entry, so
		// a leftover auto exit from the first entry would already have stopped it. The ride ends 2
		// s later.
		Host.Run(1f);
		ride.Exit();
		Host.Run(1.1f);
		Assert.False(ride.IsPlay);
		park.ClickEnter();
		Host.Run(2.4f);
		Assert.True(ride.IsPlay);
		Host.Run(2f);
		Assert.False(ride.IsPlay);
		// Leaving the trigger zone hides the Enter button.
		ride.SendMessage("OnTriggerExit", p.GetComponent<Collider>());
		Assert.False(park.EnterButton.activeSelf);

		// With only 5 coins the ride is refused, the ads panel opens and touch controls turn off.
		PlayerPrefs.SetInt("GameCoins", 5);
		park.ClickEnter();
		Assert.True(park.AdsPanel.activeSelf);
		Assert.False(TouchManager.ControlsEnabled);
		// A finished rewarded video adds 20 coins, taking 5 to 25.
		Advertisement.SetReady("rewardedVideo", ShowResult.Finished);
		park.WatchAds();
		Assert.Equal("25", park.CoinText.text);
		park.CancelAds();
		Assert.True(TouchManager.ControlsEnabled && !park.AdsPanel.activeSelf);
		// Pausing sets the time scale to 0 and disables touch controls; resuming sets it back to
		// 1.
		park.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.False(TouchManager.ControlsEnabled);
		park.ResumeGame();
		Assert.Equal(1f, Time.timeScale);
		// Leaving the park loads GameScene.
		park.ExitThemePark();
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void A_clicked_ride_seats_the_player_and_exit_puts_it_back_with_the_arrow()
	{
		var p = Walker();
		// The player stands at (-3, 0.05, -5), away from every ride, so the return position
		// checked after Exit is distinct.
		p.transform.position = new Vector3(-3, 0.05f, -5);
		var cam = Make.Thing<Camera>(c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 1, -10); });
		// Horse and Pony carry the GameController tag; Sign is untagged.
		var horse = Make.Thing<BoxCollider>(b => { b.tag = "GameController"; b.transform.position = new Vector3(0, 1, 0); }, "Horse");
		var arrow = Make.Path(horse.gameObject, "Arrow");
		var sign = Make.Thing<BoxCollider>(b => b.transform.position = new Vector3(3, 1, 0), "Sign");
		var pony = Make.Thing<BoxCollider>(b => { b.tag = "GameController"; b.transform.position = new Vector3(-3, 1, 0); }, "Pony");
		// The tune and the turning animation last 20 s, so both are still running when checked,
		// and their stop on Exit can be seen.
		var rides = Make.Thing<RideControl>(r => { r.AudioSet = r.gameObject.AddComponent<AudioSource>(); r.AudioSet.clip = Make.Clip("tune", 20); r.Ani = r.gameObject.AddComponent<Animation>(); r.Ani.clip = new AnimationClip { name = "Turn", length = 20 }; r.ExitButton = Make.Panel("Exit"); });
		Host.Step();
		// A click moves the pointer to the target's screen point, then presses and releases the
		// mouse button, with a step after each.
		void Click(Vector3 world) { Host.Pointer(cam.WorldToScreenPoint(world)); Host.Press(KeyCode.Mouse0); Host.Step(); Host.Release(KeyCode.Mouse0); Host.Step(); }
		// After Exit, the player must come back to within 0.1 of this spot.
		var stood = p.transform.position;
		// Seating makes the horse the player's parent at local (0, 0, -0.12). It also hides the
		// horse's Arrow child, makes the body kinematic, turns off walking and touch controls, and
		// starts the animation, tune and exit button.
		Click(horse.transform.position);
		Assert.Same(horse.transform, p.transform.parent);
		Assert.Equal(new Vector3(0, 0, -0.12f), p.transform.localPosition);
		Assert.False(arrow.activeSelf || p.enabled || TouchManager.ControlsEnabled);
		Assert.True(p.GetComponent<Rigidbody>().isKinematic && rides.ExitButton.activeSelf && rides.Ani.isPlaying && rides.AudioSet.isPlaying);
		// A click on another tagged ride while seated is ignored, and the player stays on the
		// horse.
		Click(pony.transform.position);
		Assert.Same(horse.transform, p.transform.parent);
		Click(sign.transform.position);
		rides.Exit();
		Assert.Null(p.transform.parent);
		Assert.True(Vector3.Distance(stood, p.transform.position) < 0.1f);
		Assert.True(arrow.activeSelf && p.enabled && TouchManager.ControlsEnabled);
		Assert.False(rides.ExitButton.activeSelf || rides.Ani.isPlaying || rides.AudioSet.isPlaying);
	}

	[Fact]
	public void The_swing_walks_the_player_over_seats_it_and_swipes_push_it()
	{
		var p = Walker();
		// The player starts at x = 6, so it must walk to MovePos at x = 1 before it climbs on.
		p.transform.position = new Vector3(6, 0.05f, 0);
		var cam = Make.Thing<Camera>(c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 1, -10); });
		// The blend switches between the walking camera, which starts active, and the swing
		// camera.
		var cams = new[] { Make.Panel("WalkCam", true), Make.Panel("SwingCam") };
		var seat = Make.At(0, 1, 0);
		var swing = Make.Thing<SwingControl>(s =>
		{
			s.HandControl = Make.Thing<MoveKingKongHand>(); s.CameraBlend = Make.Thing<MixingCameraBlend>(m => m.Cameras = cams); s.ItemAni = Make.Thing<Animator>();
			// PlayerParent is the seat the player is parented to. SwingPos is where the player
			// must end up, within 0.1. The guide hand's position must match Offset, (0, 2, 0).
			s.PlayerParent = seat; s.MovePos = Make.At(1, 0.05f, 0); s.SwingPos = Make.At(1, 1, 0); s.Offset = new Vector3(0, 2, 0);
			s.AudioMusic = Make.Thing<AudioSource>(); s.AudioMusic.clip = Make.Clip("swing", 20); s.AudioBGMusic = Make.Thing<AudioSource>(); s.AudioBGMusic.clip = Make.Clip("bg", 20);
			s.GuideHand = Make.Panel("Hand").transform; s.GuideSwing = Make.Panel("SwingGuide").transform; s.SwingButton = Make.Panel("Jump");
		});
		// Background music is started so the test can see the swing music replace it once the
		// player is seated.
		swing.AudioBGMusic.Play();
		// A 4 by 4 box at (0, 1, -3) on the Ignore Raycast layer is the tap target that starts the
		// walk.
		var pad = Make.Thing<BoxCollider>(b => { b.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast"); b.size = new Vector3(4, 4, 1); b.transform.position = new Vector3(0, 1, -3); });
		// TouchSwing holds the swing in SwingSet; the swipe checks below are made with only this
		// component present.
		Make.Thing<TouchSwing>(t => t.SwingSet = swing);
		Host.Step();
		// After the trigger and one step, the guide hand shows.
		swing.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
		Host.Step();
		Assert.True(swing.IsGuide && swing.GuideHand.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 2, 0), swing.GuideHand.position);
		// Tapping the pad starts the walk. The guide hides, walking and touch controls stop, the
		// blend moves to the swing camera and the body turns kinematic.
		Host.Pointer(cam.WorldToScreenPoint(pad.transform.position)); Host.Press(KeyCode.Mouse0); Host.Step(); Host.Release(KeyCode.Mouse0);
		Assert.True(swing.IsMove && !swing.GuideHand.gameObject.activeSelf);
		Assert.False(p.enabled || TouchManager.ControlsEnabled || cams[0].activeSelf);
		Assert.True(cams[1].activeSelf && p.GetComponent<Rigidbody>().isKinematic);
		// Walking toward -x leaves the player facing about 270, so it turns up through 360 to face 0.
		for (int i = 0; i < 600 && !swing.IsOnSwing; i++) Host.Step();
		// Seated means the Jump trigger has fired and the seat is the player's parent, within 0.1
		// of SwingPos. Hand IK is on, the swing button and swipe guide show, and the swing music
		// plays while the background music stops.
		Assert.True(swing.IsOnSwing);
		Assert.Equal("Jump", Ani(p).firedTriggers.Last());
		Assert.Same(seat, p.transform.parent);
		Assert.True(Vector3.Distance(swing.SwingPos.position, p.transform.position) <= 0.1f);
		Assert.True(swing.HandControl.IsSetIK && swing.SwingButton.activeSelf && swing.GuideSwing.gameObject.activeSelf);
		Assert.True(swing.AudioMusic.isPlaying && !swing.AudioBGMusic.isPlaying);

		// Pressing hides the swipe guide. A swipe from x 400 to 800 over about 0.18 s must leave
		// the swing's MoveSpeed above 0.2 half a second after release.
		Host.Pointer(new Vector3(400, 300)); Host.Press(KeyCode.Mouse0); Host.Step();
		Assert.False(swing.GuideSwing.gameObject.activeSelf);
		Host.Run(0.18f);
		Host.Pointer(new Vector3(800, 300)); Host.Release(KeyCode.Mouse0); Host.Run(0.5f);
		Assert.True(swing.ItemAni.GetFloat("MoveSpeed") > 0.2f);
		// Jumping down removes the parent, levels the pitch to 0 and fires DoubleJump. It also
		// brings back walking, the walking camera and the guide. Half a second later the swing's
		// MoveSpeed is back to 0.
		swing.JumpDown();
		Assert.Null(p.transform.parent);
		Assert.Equal(0f, p.transform.eulerAngles.x, 3);
		Assert.True(p.enabled && cams[0].activeSelf && swing.IsGuide && !swing.IsOnSwing && !swing.HandControl.IsSetIK);
		Assert.Equal("DoubleJump", Ani(p).firedTriggers.Last());
		Host.Run(0.5f);
		Assert.Equal(0f, swing.ItemAni.GetFloat("MoveSpeed"));
	}

	[Fact]
	public void The_trampoline_bounces_each_landing_one_in_four_higher_and_not_cut_short()
	{
		var p = Walker();
		var pad = Make.Thing<TrampolineControl>(t => { t.ItemAni = Make.Thing<Animator>(); t.AudioSet = t.gameObject.AddComponent<AudioSource>(); t.JumpAudio = Make.Clip("boing"); });
		// A second of steps lets the new player settle before it is put back on the ground.
		Host.Run(1f);
		p.transform.position = new Vector3(0, 0.05f, 0);
		ToyScreenTests.Next(4, 1);
		// A landing on the pad while grounded launches at velocity 5 with the Jump trigger. The
		// pad gets Shake and plays its clip once.
		pad.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
		Assert.Equal(5f, p.velocityCurrent);
		Assert.Equal("Jump", Ani(p).firedTriggers.Last());
		Assert.Equal("Shake", pad.ItemAni.firedTriggers.Last());
		Assert.Contains(pad.JumpAudio, pad.AudioSet.oneShots);
		// 0.3 s later the jump is still going and the player is above 0.6.
		Host.Run(0.3f);
		Assert.True(p.IsJump);
		Assert.True(p.transform.position.y > 0.6f);
		ToyScreenTests.Next(4, 0);
		// A landing while still in the air launches at 7.5, half again the first 5, and counts as
		// the second jump with the DoubleJump trigger.
		pad.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
		Assert.Equal(7.5f, p.velocityCurrent);
		Assert.Equal(2, p.JumpCount);
		Assert.Equal("DoubleJump", Ani(p).firedTriggers.Last());
	}

	[Fact]
	public void Snow_falls_while_the_player_stands_by_the_snowman()
	{
		var p = Walker();
		var snow = Make.Thing<SnowMan>(s => s.Partic1 = Make.Thing<ParticleSystem>());
		snow.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
		Assert.True(snow.Partic1.isPlaying);
		// A different collider leaving does not stop the snow; only the player's exit does.
		snow.SendMessage("OnTriggerExit", new GameObject("Bird").AddComponent<BoxCollider>());
		Assert.True(snow.Partic1.isPlaying);
		snow.SendMessage("OnTriggerExit", p.GetComponent<Collider>());
		Assert.False(snow.Partic1.isPlaying);
	}

	[Fact]
	public void Animals_idle_patrol_either_way_escape_die_and_despawn()
	{
		var p = Walker();
		// The player is placed far away at (50, 0.05, 50), so only idle and patrol behaviour
		// shows.
		p.transform.position = new Vector3(50, 0.05f, 50);
		// The animal has IsAggressive false and a MoveSpeed of 2.
		var animal = Make.Thing<AnimalsAI>(a => { a.gameObject.AddComponent<NavMeshAgent>(); a.gameObject.AddComponent<Animator>(); a.IsAggressive = false; a.MoveSpeed = 2f; });
		var agent = animal.GetComponent<NavMeshAgent>();
		Host.Step();
		Assert.Equal(AnimalsAI.EnemyState.Idle, animal.CurrentState);
		Assert.True(agent.isStopped);
		// A fixed seed makes the random idle and patrol choices the same on every run.
		Random.InitState(7);
		var offsets = new List<Vector3>();
		var was = animal.CurrentState;
		// Up to 4000 steps of 0.05 s (200 s of game time) collect up to 12 patrol starts. Each
		// entry into Patrol records the destination minus where the animal stood before that step.
		for (int i = 0; i < 4000 && offsets.Count < 12; i++)
		{
			var from = animal.transform.position;
			Host.Step(0.05f);
			if (was != AnimalsAI.EnemyState.Patrol && animal.CurrentState == AnimalsAI.EnemyState.Patrol) offsets.Add(agent.destination - from);
			was = animal.CurrentState;
		}
		// At least 8 patrols must have started. Each must aim 1.9 to 6.1 units away along x, with
		// targets on both sides in x and some at negative z.
		Assert.True(offsets.Count >= 8);
		Assert.All(offsets, o => Assert.InRange(Mathf.Abs(o.x), 1.9f, 6.1f));
		Assert.Contains(offsets, o => o.x < 0);
		Assert.Contains(offsets, o => o.z < 0);
		Assert.Contains(offsets, o => o.x > 0);

		// 50 damage makes the animal flee: the Escape state, InputMagnitude 0.4 and the agent
		// moving again.
		animal.TakeDamage(50);
		Assert.Equal(AnimalsAI.EnemyState.Escape, animal.CurrentState);
		Assert.Equal(0.4f, animal.GetComponent<Animator>().GetFloat("InputMagnitude"));
		Assert.False(agent.isStopped);
		// After DeadCall and a step the agent is stopped and Dead has fired; the later damage
		// leaves the state at Dead.
		animal.DeadCall();
		Host.Step();
		Assert.True(agent.isStopped);
		Assert.Equal("Dead", animal.GetComponent<Animator>().firedTriggers.Last());
		animal.TakeDamage(10);
		Assert.Equal(AnimalsAI.EnemyState.Dead, animal.CurrentState);
		// After DestroyCall, with eating started at 9 s, the animal is still active at 11 s. Once
		// eating ends, it is inactive 10.1 s later.
		animal.DestroyCall();
		Host.Run(9f);
		animal.EnterEatingState();
		Host.Run(2f);
		Assert.True(animal.gameObject.activeSelf);
		animal.ExitEatingState();
		Host.Run(10.1f);
		Assert.False(animal.gameObject.activeSelf);
	}

	[Fact]
	public void An_aggressive_animal_chases_a_player_who_comes_near_and_attacks()
	{
		// The chased player is a bare tagged object with no PlayerMove, placed at (50, 0, 50)
		// until it steps within reach at (6, 0, 0).
		var p = new GameObject("Player") { tag = "Player" };
		p.transform.position = new Vector3(50, 0, 50);
		var animal = Make.Thing<AnimalsAI>(a => { a.gameObject.AddComponent<NavMeshAgent>(); a.gameObject.AddComponent<Animator>(); });
		Host.Step();
		Assert.Equal(AnimalsAI.EnemyState.Idle, animal.CurrentState);
		p.transform.position = new Vector3(6, 0, 0);
		Host.Step();
		Assert.Equal(AnimalsAI.EnemyState.Track, animal.CurrentState);
		// Up to 500 steps are allowed to close in. The state must then be Attack, and the
		// following step fires StartAttack.
		for (int i = 0; i < 500 && animal.CurrentState == AnimalsAI.EnemyState.Track; i++) Host.Step();
		Assert.Equal(AnimalsAI.EnemyState.Attack, animal.CurrentState);
		Host.Step();
		Assert.Equal("StartAttack", animal.GetComponent<Animator>().firedTriggers.Last());
	}

	[Fact]
	public void The_eagle_flies_on_wraps_back_flaps_now_and_then_and_the_camera_follows()
	{
		var cam = new GameObject("Cam").transform;
		// The camera transform is handed to the eagle, which keeps it on its own position.
		var eagle = Make.Thing<SkyFlightGame.SFGEagleIntro>(e => { e.cameraObject = cam; e.moveSpeed = 10; e.resetDistance = 30; e.gameObject.AddComponent<Animator>(); });
		Random.InitState(3);
		// At 10 units a second, 1 s brings z to 10 and the camera sits exactly on the eagle.
		Host.Run(1f);
		Assert.Equal(10f, eagle.transform.position.z, 1);
		Assert.Equal(eagle.transform.position, cam.position);
		// By 3.1 s the eagle has covered 31 units, past the reset distance of 30, so it is back
		// near the start with z between 0 and 2.
		Host.Run(2.1f);
		Assert.InRange(eagle.transform.position.z, 0f, 2f);
		// After 30 more seconds with seed 3, the animator's current state is Flap.
		Host.Run(30f);
		Assert.Equal("Flap", eagle.GetComponent<Animator>().currentState.name);
	}
}
