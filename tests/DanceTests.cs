/*
 * Builds the arrow dance scene in code and drives it through a stepped host to check the game end
 * to end. DanceScene creates every object under an inactive root, wires the panels, sound,
 * progress bars, buttons and camera into DanceControl, then activates the root. Its helpers read
 * the shown arrows, press the matching buttons and step time until a condition holds. Each test
 * starts from a fresh host. Most tests go through Played, which stores the tutorial as done so a
 * round can begin directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The arrow dance scene, wired as the scene file would wire it.</summary>
class DanceScene
{
	/// <summary>
	/// Handles kept on the built objects so tests can reach into the scene without searching the
	/// hierarchy.
	/// </summary>
	public GameObject root, cam, rig;
	public DanceControl control;
	public DanceGirl girl;
	public Animator girlAnimator, camAnimator;
	public DanceSoundManager sound;
	/// <summary>
	/// Both are AudioSources on the sound manager: music plays the song, and effects is where
	/// one-shots such as the ready clip are recorded.
	/// </summary>
	public AudioSource music, effects;
	public DancePanelBegin begin;
	public DancePanelSet set;
	public DancePanelEnd end;
	public DancePanelReadyToDance ready;
	public DancePanelShowEffect effect;
	public DanceProgressControl progress;
	public TopProgress top;
	public DownProgress down;
	public DanceButtonControl buttons;
	public DanceHowToPlay howTo;
	public CameraSwitcher switcher;
	/// <summary>
	/// The same three DanceMusic rows that the settings panel lists, in order.
	/// </summary>
	public DanceMusic[] songs;

	/// <summary>
	/// Each component gets its own child GameObject under parent, named after the type unless a
	/// name is given; SetParent with false keeps the local transform as created.
	/// </summary>
	static T Add<T>(Transform parent, string name = null) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}
	static UILabel Label(Transform parent) { return Add<UILabel>(parent); }
	/// <summary>
	/// Adds disabled alpha and scale tweens beside the component, so a test can later check whether
	/// code under test enabled them.
	/// </summary>
	static T Tweened<T>(Transform parent) where T : Component
	{
		var c = Add<T>(parent);
		c.gameObject.AddComponent<TweenAlpha>().enabled = false;
		c.gameObject.AddComponent<TweenScale>().enabled = false;
		return c;
	}

	public DanceScene()
	{
		// The root stays inactive while everything is wired. In Unity, components added under an
		// inactive object do not run Awake or OnEnable until it becomes active, so no component
		// starts with its references still unset.
		root = new GameObject("DanceScene");
		root.SetActive(false);
		var r = root.transform;
		rig = new GameObject("CameraRig");
		rig.transform.position = new Vector3(0, 5, 0);
		rig.transform.SetParent(r);
		// The MainCamera tag lets Camera.main find this camera.
		cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.SetParent(rig.transform, false);
		// The rig sits at (0,5,0) and the camera at local (0,1,-10). The end test compares against
		// this local position to see the camera put back.
		cam.transform.localPosition = new Vector3(0, 1, -10);
		cam.AddComponent<Camera>();
		camAnimator = cam.AddComponent<Animator>();
		switcher = cam.AddComponent<CameraSwitcher>();
		// Each point becomes a Transform named Shot under the root, placed at that world position.
		// The switcher moves between these shots every two seconds, which is why the camera test
		// waits 2.1 seconds.
		switcher._points = new[] { new Vector3(5, 2, 0), new Vector3(-5, 2, 0) }.Select(p => { var t = Add<Transform>(r, "Shot"); t.position = p; return t; }).ToArray();
		switcher._interval = 2f;
		Add<Camera>(r, "UICamera").gameObject.AddComponent<UICamera>();

		control = Add<DanceControl>(r);
		girl = Add<DanceGirl>(r);
		// The chained assignment stores one Animator both as the girl's animator and as
		// girlAnimator, so tests read the triggers the girl fires.
		girlAnimator = girl._dancegirl = girl.gameObject.AddComponent<Animator>();
		sound = Add<DanceSoundManager>(r);
		music = sound._musicsources = sound.gameObject.AddComponent<AudioSource>();
		effects = sound._soundsourece = sound.gameObject.AddComponent<AudioSource>();
		// AudioClip.Create takes samples, channels and frequency. s*100 samples at 100 Hz gives
		// clips of 190, 170 and 180 seconds. The time-left test relies on the first clip being 190
		// seconds long.
		sound._BgMusic = new[] { 190, 170, 180 }.Select(s => AudioClip.Create("song" + s, s * 100, 1, 100, false)).ToArray();
		sound._begingready = AudioClip.Create("ready", 10, 1, 100, false);
		sound._endready = AudioClip.Create("end", 10, 1, 100, false);
		sound._dancecontrol = control;

		howTo = Add<DanceHowToPlay>(r);
		howTo._positon1 = Add<Transform>(r, "P1"); howTo._positon1.position = new Vector3(1, 0, 0);
		howTo._positon2 = Add<Transform>(r, "P2"); howTo._positon2.position = new Vector3(2, 0, 0);
		howTo._positon3 = Add<Transform>(r, "P3"); howTo._positon3.position = new Vector3(3, 0, 0);
		howTo._panshouzhi = Add<Transform>(r, "Hand");
		// The pointing hand starts hidden; the tutorial test expects it to appear at P1 once the
		// scene runs.
		howTo._panshouzhi.gameObject.SetActive(false);
		howTo._uparrow = Add<Animation>(r, "UpArrow").transform;
		howTo._throw = Add<Animation>(r, "Throw").transform;
		howTo._animation = new AnimationClip { name = "UpPulse" };
		howTo._lastanimation = new AnimationClip { name = "UpIdle" };

		begin = Add<DancePanelBegin>(r);
		begin._dancecontrol = control; begin._dancehowtoplay = howTo;
		begin._music_name = Label(begin.transform); begin._difficult = Label(begin.transform);
		begin._star1 = Add<UISprite>(begin.transform); begin._star2 = Add<UISprite>(begin.transform); begin._star3 = Add<UISprite>(begin.transform);
		set = Add<DancePanelSet>(r);
		// Panels that must open later start inactive. Deactivating them while the root is inactive
		// keeps them off after the root is turned on.
		set.gameObject.SetActive(false);
		set._dancecontrol = control; set._difficulty = Label(set.transform);
		set._star1 = Add<UIButton>(set.transform); set._star2 = Add<UIButton>(set.transform); set._star3 = Add<UIButton>(set.transform);
		// The same array is handed to the settings panel and kept as songs, so the tests read the
		// labels that the panel fills in.
		songs = set._dancemuisc_list = Enumerable.Range(0, 3).Select(i =>
		{
			var m = Add<DanceMusic>(set.transform);
			m.gameObject.AddComponent<TweenScale>().enabled = false;
			m._label_name = Label(m.transform); m._label_bpm = Label(m.transform); m._label_time = Label(m.transform);
			return m;
		}).ToArray();
		begin._dancepanelset = set;

		end = Add<DancePanelEnd>(r);
		end._dancecontrol = control;
		end._perfect = Label(end.transform); end._good = Label(end.transform); end._great = Label(end.transform); end._miss = Label(end.transform);
		end._combo = Label(end.transform); end._coin = Label(end.transform); end._fraction = Label(end.transform);
		end._reting = Add<UISprite>(end.transform);

		// DanceControl receives this begin-to-ready panel as its _dancepanelbegin, while the
		// DancePanelBegin above is passed as _panelbegin.
		var toReady = Add<DancePanelBeginToReady>(r);
		toReady._dancecontrol = control;
		toReady._panel_bg = Add<UISprite>(toReady.transform).gameObject;
		toReady._panel_bg.AddComponent<TweenAlpha>().enabled = false;
		toReady.gameObject.SetActive(false);
		ready = Add<DancePanelReadyToDance>(r);
		ready._label = Label(ready.transform); ready._dancecontrol = control;
		ready.gameObject.SetActive(false);

		effect = Add<DancePanelShowEffect>(r);
		effect._dancecontrol = control;
		// Each effect label is a tweened, inactive child with its own UILabel. Tests check that
		// the right effect turns active, with text such as X1, and that its scale tween is
		// enabled.
		DanceFontEffect Font() { var f = Tweened<DanceFontEffect>(effect.transform); f._label = f.gameObject.AddComponent<UILabel>(); f.gameObject.SetActive(false); return f; }
		effect._effect_perfect = Font(); effect._effect_good = Font(); effect._effect_great = Font(); effect._effect_miss = Font(); effect._effect_combo = Font();
		effect._head_position = new GameObject("Head"); effect._head_combo_position = new GameObject("HeadCombo");
		effect._clipmiss = AudioClip.Create("miss", 10, 1, 100, false);

		progress = Add<DanceProgressControl>(r);
		progress._dancecontrol = control; progress._dancehowtoplay = howTo;
		top = Add<TopProgress>(progress.transform);
		top._slider = Add<UISlider>(top.transform); top._musicpro = Add<UISlider>(top.transform);
		top._musicname = Label(top.transform); top._muisctime = Label(top.transform); top._fraction = Label(top.transform);
		top._danceprogresscontrol = progress; top._dancehowtoplay = howTo; top._dancecontrol = control;
		down = Add<DownProgress>(progress.transform);
		// Seven arrow groups holding 1 to 7 arrows. Round 0 expects one arrow and round 1 expects
		// two, so each round shows a larger group.
		down._arrowcombination = Enumerable.Range(1, 7).Select(n =>
		{
			var combo = Add<ArrowCombination>(down.transform);
			combo._arrowcombination = Enumerable.Range(0, n).Select(i =>
			{
				var a = Add<Arrow>(combo.transform);
				a.gameObject.AddComponent<UISprite>();
				// Every arrow carries an Animation whose clip is 0.2 seconds long.
				a.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "ArrowHide", length = 0.2f };
				return a;
			}).ToArray();
			return combo;
		}).ToArray();
		progress._topprogress = top; progress._downprogress = down;

		buttons = Add<DanceButtonControl>(r);
		buttons._danceprogresscontrol = progress; buttons._dancehowtoplay = howTo; buttons._dancecontrol = control;
		buttons._buttoncamera = Add<UIButton>(buttons.transform);
		// For each sound name this picks the field _beat or _clipup, _clipdown, _clipleft or
		// _clipright. GetField without binding flags finds only public fields, so a renamed or
		// non-public field makes SetValue throw on null.
		foreach (var n in new[] { "up", "down", "left", "right", "beat" })
			typeof(DanceButtonControl).GetField(n == "beat" ? "_beat" : "_clip" + n).SetValue(buttons, AudioClip.Create(n, 10, 1, 100, false));

		var camControl = Add<DanceCameraControl>(r);
		camControl._maincamera = cam; camControl._dancegirl = girl.gameObject;

		// The control is wired last, after every part it points to exists, and only then is the
		// root activated.
		control._dancegirl = girl; control._dancesoundmanager = sound; control._dancepanelready = ready; control._dancepanelbegin = toReady;
		control._dancepanelshoweffect = effect; control._cameraSwitcher = switcher; control._dancebuttoncontrol = buttons;
		control._danceprogresscontrol = progress; control._panelbegin = begin; control._panelend = end; control._dancecameracontrol = camControl;
		root.SetActive(true);
	}

	/// <summary>
	/// Returns the arrows of the first active group. First throws if no group is active, so callers
	/// wait for GetArrowIsShow before calling it.
	/// </summary>
	public Arrow[] ShownArrows() { return down._arrowcombination.First(c => c.gameObject.activeSelf)._arrowcombination; }

	/// <summary>Presses the direction buttons that the shown arrows ask for.</summary>
	public void Answer()
	{
		// Any sprite that is not up, down or left falls to ButtonRight. After answering, round 0
		// expects the arrow's sprite name to end in _1.
		foreach (var a in ShownArrows())
			switch (a.GetComponent<UISprite>().spriteName)
			{
				case "arrow_up": buttons.ButtonUp(); break;
				case "arrow_down": buttons.ButtonDown(); break;
				case "arrow_left": buttons.ButtonLeft(); break;
				default: buttons.ButtonRight(); break;
			}
	}

	public void StepUntil(System.Func<bool> done, float limit = 30f)
	{
		// Advances the host in 0.021 second steps and checks done before each step. Once the
		// summed time reaches limit without done becoming true, the assertion fails with timed out
		// rather than looping forever.
		for (float t = 0; !done(); t += 0.021f) { Assert.True(t < limit, "timed out"); Host.Step(0.021f); }
	}

	/// <summary>
	/// Starts the round from the begin panel and steps through the count-in until the control
	/// reports the Dance state.
	/// </summary>
	public void ToDance() { begin.PanelBegin(); StepUntil(() => control.GetCurrentState() == DanceControl.DanceState.Dance); }
}

public class DanceTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so the host is reset before each one.
	/// </summary>
	public DanceTests() { Host.Reset(); }

	/// <summary>
	/// Storing DanceHow as 0 skips the tutorial, as the tutorial test shows by ending with DanceHow
	/// set to 0. One Host.Step then lets the newly active components start.
	/// </summary>
	static DanceScene Played() { PlayerPrefs.SetInt("DanceHow", 0); var s = new DanceScene(); Host.Step(); return s; }

	/// <summary>
	/// Changes made in the settings panel reach the begin panel only through Sure; Close leaves the
	/// difficulty as Easy and the song as Hey Now.
	/// </summary>
	[Fact]
	public void Begin_panel_shows_the_choice_and_settings_change_it_only_on_Sure()
	{
		var s = Played();
		Assert.Equal("Easy", s.begin._difficult.text);
		Assert.Equal(new[] { "star_1", "star_2", "star_2" }, new[] { s.begin._star1, s.begin._star2, s.begin._star3 }.Select(x => x.spriteName));
		Assert.Equal("Hey Now", s.begin._music_name.text);

		s.begin.PanelSet();
		Assert.True(s.set.gameObject.activeSelf);
		Assert.Equal(new[] { "Hey Now", "160", "2.10" }, new[] { s.songs[0]._label_name.text, s.songs[0]._label_bpm.text, s.songs[0]._label_time.text });
		Assert.Equal("Beat Your Competition", s.songs[2]._label_name.text);
		// The settings panel reads its choice from the GameObject's name, 1-based: 3 selects Hard
		// and 2 the second song.
		s.set.SetDifficulty(new GameObject("3"));
		s.set.SetMusic(new GameObject("2"));
		Assert.Equal("Hard", s.set._difficulty.text);
		Assert.Equal("star_1", s.set._star3.normalSprite);
		Assert.Equal(Color.yellow, s.songs[1]._label_name.color);
		s.set.SetMusic(new GameObject("3"));
		// Selecting song 3 stops the scale tween on song 2 and puts its scale back to one, so only
		// the chosen row pulses.
		Assert.False(s.songs[1].GetComponent<TweenScale>().enabled);
		Assert.True(s.songs[2].GetComponent<TweenScale>().enabled);
		Assert.Equal(Vector3.one, s.songs[1].transform.localScale);
		s.set.Close();
		Assert.Equal(DanceControl.DanceDifficulty.Easy, s.control.GetCurrentDifficulty());
		Assert.Equal("Hey Now", s.begin._music_name.text);

		s.begin.PanelSet();
		s.set.SetDifficulty(new GameObject("3"));
		s.set.SetMusic(new GameObject("2"));
		s.set.Sure();
		Assert.False(s.set.gameObject.activeSelf);
		Assert.Equal("Hard", s.begin._difficult.text);
		Assert.Equal("star_1", s.begin._star3.spriteName);
		Assert.Equal("Drinks On The Bar", s.begin._music_name.text);
		s.begin.BackGameScene();
		Assert.Equal("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// PanelBegin enters DanceReady at once. The ready panel is still hidden at 9.9 seconds and
	/// shows 3 at 10.1. It then counts 2, 1 and Go one second apart, and Dance follows one second
	/// later with the music playing.
	/// </summary>
	[Fact]
	public void A_round_counts_down_then_judges_arrows_and_the_beat()
	{
		var s = Played();
		s.begin.PanelBegin();
		Assert.Equal(DanceControl.DanceState.DanceReady, s.control.GetCurrentState());
		Assert.Contains(s.sound._begingready, s.effects.oneShots);
		Host.Run(9.9f);
		Assert.False(s.ready.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.Equal("3", s.ready._label.text);
		Host.Run(1f); Assert.Equal("2", s.ready._label.text);
		Host.Run(1f); Assert.Equal("1", s.ready._label.text);
		Host.Run(1f); Assert.Equal("Go", s.ready._label.text);
		Host.Run(1f);
		Assert.Equal(DanceControl.DanceState.Dance, s.control.GetCurrentState());
		Assert.True(s.music.isPlaying);
		Assert.Equal("Dance1", s.girlAnimator.firedTriggers.Last());

		// Round 0: one arrow, answered, beaten in the Perfect window.
		s.StepUntil(() => s.progress.GetArrowIsShow());
		Assert.Single(s.ShownArrows());
		s.Answer();
		Assert.EndsWith("_1", s.ShownArrows()[0].GetComponent<UISprite>().spriteName);
		// Waits until the slider sits between 0.72 and 0.78 and beats there, which is scored as
		// Perfect and worth 20.
		s.StepUntil(() => s.top._slider.value > 0.72f && s.top._slider.value < 0.78f);
		s.buttons.ButtonBeat();
		Assert.Equal(20, s.control.GetCurrentFraction());
		Assert.True(s.effect._effect_perfect.gameObject.activeSelf);
		Assert.Equal("X1", s.effect._effect_perfect._label.text);
		Assert.True(s.effect._effect_perfect.GetComponent<TweenScale>().enabled);

		// Round 1: two arrows; a beat in the Good window after the answer.
		s.StepUntil(() => s.progress.GetArrowIsShow());
		Assert.Equal(2, s.ShownArrows().Length);
		s.Answer();
		// A beat with the slider between 0.6 and 0.65 after a correct answer is Good and adds 5,
		// taking the score from 20 to 25. Two hits in a row give a combo of 2.
		s.StepUntil(() => s.top._slider.value > 0.6f && s.top._slider.value <= 0.65f);
		s.buttons.ButtonBeat();
		Assert.Equal(25, s.control.GetCurrentFraction());
		Assert.Equal(2, s.control.GetMaxCombo());
		// The combo effect is checked one step after the beat, not at once.
		Host.Step();
		Assert.True(s.effect._effect_combo.gameObject.activeSelf);
		Assert.Equal("X2", s.effect._effect_combo._label.text);

		// Round 2: a beat without the arrows is a miss, and the girl plays it.
		s.StepUntil(() => s.progress.GetArrowIsShow());
		// Beating without pressing the arrows first counts a miss, hides the Perfect effect and
		// fires Miss on the girl.
		s.buttons.ButtonBeat();
		Assert.Equal(1, s.control.GetMaxMiss());
		Assert.Equal("Miss", s.girlAnimator.firedTriggers.Last());
		Assert.True(s.effect._effect_miss.gameObject.activeSelf);
		Assert.False(s.effect._effect_perfect.gameObject.activeSelf);

		// Round 3: letting the bar run out counts as a miss too.
		s.StepUntil(() => s.progress.GetArrowIsShow());
		// Letting the bar run out raises the miss count to 2. Four rounds have been played, so
		// GetCurrentAllProduct is 4.
		s.StepUntil(() => s.control.GetCurrentAllMiss() == 2);
		Assert.Equal(2, s.control.GetMaxMiss());
		Assert.Equal(4, s.control.GetCurrentAllProduct());
	}

	/// <summary>
	/// With the 190 second song, time 64.5 leaves 125.5 seconds, shown as 2:05. Time 129.5 leaves
	/// 60.5 seconds, shown as 1:00. So the seconds are cut down, not rounded, and padded to two
	/// digits.
	/// </summary>
	[Fact]
	public void The_bar_shows_the_time_left_as_minutes_and_two_digit_seconds()
	{
		var s = Played();
		s.ToDance();
		s.music.time = 190 - 125.5f;
		Host.Step();
		Assert.Equal("2:05", s.top._muisctime.text);
		s.music.time = 190 - 60.5f;
		Host.Step();
		Assert.Equal("1:00", s.top._muisctime.text);
		Assert.Equal("Hey Now", s.top._musicname.text);
	}

	/// <summary>
	/// Dance1 is at 0.4 when the miss starts. When Miss reaches its end, the dance is expected back
	/// at 0.4. When Dance1 then finishes, it restarts from 0 rather than from 0.4.
	/// </summary>
	[Fact]
	public void After_a_miss_the_dance_resumes_where_it_was_once_then_loops_from_the_start()
	{
		var s = Played();
		s.ToDance();
		s.girlAnimator.Play("Dance1", 0, 0.4f);
		s.control.SetMiss();
		s.girlAnimator.Play("Miss", 0, 1f);
		Host.Step();
		Assert.Equal("Dance1", s.girlAnimator.currentState.name);
		Assert.Equal(0.4f, s.girlAnimator.currentState.normalizedTime);
		s.girlAnimator.currentState.normalizedTime = 1f;
		Host.Step();
		Assert.Equal(0f, s.girlAnimator.currentState.normalizedTime);
	}

	/// <summary>
	/// The camera switcher moves the camera after its two-second interval. ButtonCamera toggles
	/// between a held shot (Camera_2) and switching (Camera_1). EndDance stops the music, disables
	/// the switcher and puts the camera back at its start. The end panel opens about five seconds
	/// later.
	/// </summary>
	[Fact]
	public void The_end_shows_the_grade_credits_the_reward_and_puts_the_camera_back()
	{
		var s = Played();
		s.ToDance();
		var camStart = new Vector3(0, 1, -10);
		Assert.Equal(camStart, s.cam.transform.localPosition);
		Host.Run(2.1f);
		Assert.NotEqual(camStart, s.cam.transform.localPosition);
		s.buttons.ButtonCamera();
		Assert.Equal("Camera_2", s.buttons._buttoncamera.normalSprite);
		var held = s.cam.transform.position;
		Host.Run(2.1f);
		Assert.Equal(held, s.cam.transform.position);
		s.buttons.ButtonCamera();
		Assert.Equal("Camera_1", s.buttons._buttoncamera.normalSprite);
		Host.Run(2.1f);
		Assert.NotEqual(held, s.cam.transform.position);

		s.StepUntil(() => s.progress.GetArrowIsShow());
		s.Answer();
		s.StepUntil(() => s.top._slider.value > 0.72f && s.top._slider.value < 0.78f);
		s.buttons.ButtonBeat();
		s.buttons.EndDance();
		Assert.Equal(DanceControl.DanceState.DanceEndReady, s.control.GetCurrentState());
		Assert.False(s.music.isPlaying);
		Assert.Equal("DanceEndReady", s.girlAnimator.firedTriggers.Last());
		Assert.False(s.switcher.enabled);
		Assert.Equal(camStart, s.cam.transform.localPosition);
		Host.Run(4.9f);
		Assert.False(s.end.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.True(s.end.gameObject.activeSelf);
		Assert.Equal("Win", s.girlAnimator.firedTriggers.Last());
		// One Perfect round with no misses grades A and pays 50, taking the balance from 50 to
		// 100. A further second of play must not credit the reward again.
		Assert.Equal("A", s.end._reting.spriteName);
		Assert.Equal("50", s.end._coin.text);
		Assert.Equal("20", s.end._fraction.text);
		Assert.Equal(100, PlayerPrefsKey.GetGameCoins());
		Host.Run(1f);
		Assert.Equal(100, PlayerPrefsKey.GetGameCoins());
	}

	/// <summary>
	/// Built on the Hard difficulty with 10 rounds played: 3 misses are expected to grade B, and
	/// the balance reaching 150 means a payout of 100. With 2 misses the grade is C and the coin
	/// label reads 20.
	/// </summary>
	[Fact]
	public void Results_grade_by_miss_ratio_and_pay_by_difficulty()
	{
		var s = Played();
		s.control.SetCurrentDifficulty(DanceControl.DanceDifficulty.Hard);
		s.control.SetCurrentAllProduct(10);
		s.control.SetCurrentAllMiss(3);
		s.end.Show();
		Assert.Equal("B", s.end._reting.spriteName);
		Assert.Equal(150, PlayerPrefsKey.GetGameCoins());
		s.end.Hide();
		s.control.SetCurrentAllMiss(2);
		s.end.Show();
		Assert.Equal("C", s.end._reting.spriteName);
		Assert.Equal("20", s.end._coin.text);
	}

	/// <summary>
	/// DanceHow is not stored here, so the tutorial runs. The hand points at P1, and the settings
	/// button does nothing. Beginning hides the hand. Step 2 shows only up arrows and freezes the
	/// slider until Up is pressed. Step 3 waits for a beat, and only that beat stores DanceHow as 0
	/// and scores 20.
	/// </summary>
	[Fact]
	public void First_run_tutorial_walks_its_three_steps_and_is_saved_as_done()
	{
		var s = new DanceScene();
		Host.Run(0.6f);
		var hand = s.howTo._panshouzhi;
		Assert.True(hand.gameObject.activeSelf);
		Assert.Equal(s.howTo._positon1.position, hand.position);
		s.begin.PanelSet();
		Assert.False(s.set.gameObject.activeSelf);
		s.begin.PanelBegin();
		Assert.False(hand.gameObject.activeSelf);
		s.StepUntil(() => s.control.GetCurrentState() == DanceControl.DanceState.Dance);
		s.StepUntil(() => s.progress.GetArrowIsShow() && s.howTo.GetIsStep2());
		Assert.All(s.ShownArrows(), a => Assert.Equal("arrow_up", a.GetComponent<UISprite>().spriteName));
		Assert.Equal(s.howTo._positon2.position, hand.position);
		float frozen = s.top._slider.value;
		s.buttons.ButtonBeat();
		// Neither a beat nor a wrong direction moves the frozen slider during step 2.
		s.buttons.ButtonDown();
		Host.Run(0.5f);
		Assert.Equal(frozen, s.top._slider.value);
		s.buttons.ButtonUp();
		Assert.False(s.howTo.GetIsStep2());
		s.StepUntil(() => s.howTo.GetIsStep3());
		Assert.Equal(s.howTo._positon3.position, hand.position);
		// GetInt falls back to 1 here, so 1 means DanceHow is still unstored or stored as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("DanceHow", 1));
		s.buttons.ButtonBeat();
		Assert.Equal(0, PlayerPrefs.GetInt("DanceHow", 1));
		Assert.False(s.howTo.GetIsShowHowToPlay());
		Assert.Equal(20, s.control.GetCurrentFraction());
	}
}
