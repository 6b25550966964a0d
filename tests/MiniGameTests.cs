/*
 * These xUnit tests cover the feeding, breakout, puzzle and dance mini-games, using the same
 * simulated host and Make helpers as the home tests. Each test wires components by hand, moves
 * frames with Host.Step or Host.Run and feeds input through Host.Press, Host.Release and
 * Host.Pointer. It then checks the recorded Animator triggers, AudioSource one-shots, PlayerPrefs,
 * coin totals from PlayerPrefsKey and the active scene. The nested Breakout class builds one
 * round's objects, and a new instance is made after Host.Reset or a scene load to start a fresh
 * round.
 */
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests
{
	public MiniGameTests() { Host.Reset(); }

	/// <summary>
	/// The MainCamera tag lets Camera.main find this camera.
	/// </summary>
	static Camera MainCamera() { return Make.Thing<Camera>(c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 1, -10); }); }
	static string Scene() { return SceneManager.GetActiveScene().name; }

	[Fact]
	public void Feeding_drags_food_to_the_mouth_and_plays_eat_actions()
	{
		var ads = Make.Ads();
		var cam = MainCamera();
		Make.Thing<Camera>(c => c.orthographic = true).gameObject.AddComponent<UICamera>();
		// Each food gets the Food tag and a BoxCollider, because the eat control reacts to the
		// food through a trigger.
		GameObject Food(string name) { var f = Resources.Load<GameObject>("Food/" + name); f.tag = "Food"; f.AddComponent<BoxCollider>(); return f; }
		// The aim component and its IK start disabled. The test expects both to be enabled during
		// a drag and off again three seconds after eating.
		var aim = Make.Thing<AimBoxing>(a => { a.aimIK = Make.Thing<AimIK>(); a.aimIK.solver.transform = new GameObject("Head").transform; a.pin = new GameObject("Pin").transform; a.DefaultPos = new Vector3(0, 1, -5); a.enabled = false; });
		aim.transform.position = aim.DefaultPos;
		var eat = Make.Thing<EatControl>(e => { e.PlayerAnimator = e.gameObject.AddComponent<Animator>(); e.AudioSet = e.gameObject.AddComponent<AudioSource>(); e.EatClip = Make.Clip("eat"); e.AimControl = aim; e.AimIKSet = aim.aimIK; });
		// Animation type 2, a sound at 0.5 s and a 2 s move time set the timings checked near the
		// end of the test: the clip plays by 0.6 s and the spoon is hidden by 2.1 s.
		var item = Make.Thing<EatItem>(i => { i.ChildItem = Make.Panel("Spoon"); i.AudioSet = i.gameObject.AddComponent<AudioSource>(); i.clips = new[] { Make.Clip("yum") }; i.clipTimes = new[] { 0.5f }; i.CurrentAniType = 2; i.MoveTime = 2f; });
		var screen = Make.Thing<UIEatingScene>(u =>
		{
			u.FoodButton = new[] { Make.Panel("Apple", true), Make.Panel("Cake", true) }; u.RandomButton = Make.Panel("Random", true);
			u.Foods = new[] { Food("Apple"), Food("Cake") }; u.RandomFoods = new[] { Food("Apple") }; u.EatSet = eat;
			u.GuideHand = Make.Panel("Hand").transform; u.StartPos = Make.At(-3, 0, 0); u.EndPos = new GameObject("To").transform;
			u.DragEatPanel = Make.Panel("Drag"); u.ClickEatPanel = Make.Panel("Click", true); u.AudioSet = u.gameObject.AddComponent<AudioSource>(); u.ClickSound = Make.Clip("click");
		});
		Host.Step();
		// The first drag panel shows the guide hand and stores FirstGuideEat as 1.
		screen.ShowDragPanel();
		Assert.True(screen.DragEatPanel.activeSelf && !screen.ClickEatPanel.activeSelf);
		Assert.True(screen.GuideHand.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstGuideEat"));
		// The hand goes again from the start on each loop.
		var from = screen.GuideHand.position;
		Host.Run(1.5f);
		var to = screen.GuideHand.position;
		Host.Run(0.3f);
		// After 1.8 s the hand is nearer its start than its 1.5 s position, so it has restarted
		// its loop.
		Assert.True(Vector3.Distance(screen.GuideHand.position, from) < Vector3.Distance(screen.GuideHand.position, to));

		var start = new Vector3(640, 200);
		Host.Pointer(start);
		// Pressing a food button hides the hand and spawns a clone of that food at z -6.5.
		UIEventListener.Get(screen.FoodButton[1]).onPress(screen.FoodButton[1], true);
		Assert.False(screen.GuideHand.gameObject.activeSelf);
		var food = eat.CurrentFood;
		Assert.Equal("Cake(Clone)", food.name);
		Assert.Equal(-6.5f, food.position.z, 3);
		Host.Press(KeyCode.Mouse0);
		Host.Pointer(new Vector3(2000, 600));
		Host.Run(0.5f);
		// The pointer is far past the screen, yet the food settles at x 1.
		Assert.Equal(1f, food.position.x, 3);
		Assert.True(aim.enabled && aim.aimIK.enabled);
		Assert.Equal(aim.transform.position, aim.aimIK.solver.IKPosition);
		Assert.True(Vector3.Distance(aim.transform.position, food.position) < 1f);
		// Touching the mouth fires Open. Releasing then fires CloseEat, plays the eat clip and
		// destroys the food.
		eat.SendMessage("OnTriggerEnter", food.GetComponent<Collider>());
		Assert.Equal("Open", eat.PlayerAnimator.firedTriggers.Last());
		Host.Release(KeyCode.Mouse0);
		Host.Step();
		Assert.Equal("CloseEat", eat.PlayerAnimator.firedTriggers.Last());
		Assert.Same(eat.EatClip, eat.AudioSet.clip);
		Assert.True(food == null);
		Host.Run(3f);
		Assert.False(aim.enabled || aim.aimIK.enabled);

		// A food released without touching the mouth is destroyed, but no second CloseEat is
		// fired.
		UIEventListener.Get(screen.RandomButton).onPress(screen.RandomButton, true);
		food = eat.CurrentFood;
		Host.Press(KeyCode.Mouse0); Host.Step();
		Host.Release(KeyCode.Mouse0); Host.Step();
		Assert.True(food == null);
		Assert.Equal(1, eat.PlayerAnimator.firedTriggers.Count(t => t == "CloseEat"));

		screen.HideDragPanel();
		Assert.True(ads.BannerShown);
		// Clicking food "2" sets ActionType to 2 on the animator.
		screen.ClickFood("2");
		Assert.Equal(2, eat.PlayerAnimator.GetInteger("ActionType"));
		Assert.True(item.ChildItem.activeSelf);
		Host.Run(0.6f);
		Assert.Same(item.clips[0], item.AudioSet.clip);
		Host.Run(1.5f);
		Assert.False(item.ChildItem.activeSelf);
		// With an interstitial ready, going back shows exactly one before loading the game scene.
		ads.IsInterstitialReady = true;
		screen.BackToGameScene();
		Assert.Equal(1, ads.InterstitialsShown);
		Assert.Equal("GameScene", Scene());
	}

	/// <summary>
	/// Builds one breakout round: a manager wired to its labels and panels, one falling and one
	/// still block, a ball and a paddle with a freedom of 5.
	/// </summary>
	class Breakout
	{
		public GameBreakManager manager;
		public Block falling, still;
		public Ball ball;
		public Paddle paddle;
		public Breakout()
		{
			manager = Make.Thing<GameBreakManager>(m =>
			{
				m.FeedbackText = m.gameObject.AddComponent<GUIText>(); m.GameNotStartedText = "Tap"; m.GameCompletedText = "Won"; m.GameFailedText = "Lost";
				m.StartSound = Make.Clip("start"); m.FailedSound = Make.Clip("fail");
				m._objresult = Make.Panel("Result"); m._objmain = Make.Panel("Main"); m._objissure = Make.Panel("Sure");
				m.label_score = Make.Thing<UILabel>(); m.label_best_score = Make.Thing<UILabel>(); m.label_coin = Make.Thing<UILabel>();
				m.win_you_score = Make.Thing<UILabel>(); m.win_you_coin = Make.Thing<UILabel>(); m.win_best_score = Make.Thing<UILabel>();
			});
			falling = Make.Thing<Block>(b => { b.FallDown = true; b.gameObject.AddComponent<BoxCollider>(); });
			still = Make.Thing<Block>(b => { b.gameObject.AddComponent<BoxCollider>(); b.gameObject.AddComponent<MeshRenderer>(); });
			ball = Make.Thing<Ball>();
			paddle = Make.Thing<Paddle>(p => p.freedom = 5f);
		}
		/// <summary>
		/// Sends the collision message to the component with a relative velocity of (0,0,10).
		/// </summary>
		public static void Hit(Component c, string message = "OnCollisionExit") { c.SendMessage(message, new Collision { relativeVelocity = new Vector3(0, 0, 10) }); }
	}

	[Fact]
	public void Breakout_launches_scores_chains_and_ends_won_or_lost()
	{
		MainCamera();
		var b = new Breakout();
		var emitter = Make.Thing<EmitParticlesOnHit>();
		var dropper = Make.Thing<DropPowerUpOnHit>(d => d.effect_obj = Resources.Load<GameObject>("Star"));
		dropper.transform.position = new Vector3(2, 0, 3);
		Host.Step();
		Assert.Equal("Tap", b.manager.FeedbackText.text);
		// A full tap launches the ball at LaunchVelocity and plays the start sound once.
		Host.Press(KeyCode.Mouse0); Host.Step();
		Host.Release(KeyCode.Mouse0); Host.Step();
		Assert.Equal(b.ball.LaunchVelocity, b.ball.GetComponent<Rigidbody>().velocity);
		Assert.Contains(b.manager.StartSound, b.manager.GetComponent<AudioSource>().oneShots);
		var ballStart = b.ball.transform.position;
		Host.Step();
		Assert.NotEqual(ballStart, b.ball.transform.position);

		// Two block hits give 10 points, 5 each. The falling block's collider turns off at once.
		Breakout.Hit(b.still); Breakout.Hit(b.falling);
		Assert.Equal(10, b.manager.score);
		Assert.False(b.falling.GetComponent<Collider>().enabled);
		Breakout.Hit(emitter, "OnCollisionEnter");
		Assert.Equal(30, emitter.GetComponent<ParticleSystem>().particleCount);
		// The still block's renderer is hidden within 1.1 s, and the falling block then moves
		// toward negative z.
		Host.Run(1.1f);
		Assert.False(b.still.GetComponent<Renderer>().enabled);
		var fell = b.falling.transform.position;
		Host.Step();
		Assert.True(b.falling.transform.position.z < fell.z);
		// The dropper adds one coin and spawns a Star at its own position.
		Breakout.Hit(dropper, "OnCollisionEnter");
		Assert.Equal(1, b.manager.coin);
		Assert.Equal(new Vector3(2, 0, 3), GameObject.Find("Star(Clone)").transform.position);

		// The paddle follows the pointer within its freedom once the first tap is over.
		Host.Pointer(new Vector3(2000, 100)); Host.Press(KeyCode.Mouse0); Host.Step();
		Assert.Equal(5f, b.paddle.transform.position.x);
		Host.Release(KeyCode.Mouse0);
		// Trace: a pickup of +1 takes the paddle's x scale from 1 to 2 and destroys the pickup. A
		// pickup of -5 then gives 0.4, not -3, so the scale has a lower limit.
		var grow = Make.Thing<ChangeSize>(c => c.SizeIncrease = new Vector3(1, 0, 0));
		grow.SendMessage("OnTriggerEnter", b.paddle.gameObject.AddComponent<BoxCollider>());
		Host.Step();
		Assert.Equal(2f, b.paddle.transform.localScale.x);
		Assert.True(grow == null);
		Make.Thing<ChangeSize>(c => c.SizeIncrease = new Vector3(-5, 0, 0)).SendMessage("OnTriggerEnter", b.paddle.GetComponent<Collider>());
		Assert.Equal(0.4f, b.paddle.transform.localScale.x);

		// When both blocks leave view the round is won: the result panel shows, 51 coins are saved
		// and the best score becomes 10.
		b.still.SendMessage("OnBecameInvisible"); b.falling.SendMessage("OnBecameInvisible");
		Host.Step();
		Assert.True(b.manager._objresult.activeSelf);
		Assert.Equal("Won", b.manager.FeedbackText.text);
		Assert.Equal(51, PlayerPrefsKey.GetGameCoins());
		Assert.Equal(10, PlayerPrefs.GetInt("GameBreakBestScore"));
		Make.Ads();
		b.manager.ButtonIsExitGame();
		Assert.Equal("Games", Scene());

		Host.Reset();
		b = new Breakout();
		Host.Step();
		Host.Press(KeyCode.Mouse0); Host.Step();
		// When the ball leaves view, the round is lost within 0.1 s.
		b.ball.SendMessage("OnBecameInvisible");
		Host.Run(0.1f);
		Assert.Equal("Lost", b.manager.FeedbackText.text);
		Assert.True(b.manager._objresult.activeSelf);
		// With no ad manager, leaving still goes to the games menu.
		MobileAdsManager.Instance = null;
		b.manager.ButtonIsExitGame();
		Assert.Equal("Games", Scene());
	}

	[Fact]
	public void Breakout_exit_prompt_and_a_restart_that_starts_without_a_chain()
	{
		MainCamera();
		var b = new Breakout();
		Host.Step();
		// Escape pauses the game and asks for confirmation. After No, the next tap brings the time
		// scale back to 1.
		Host.Press(KeyCode.Escape); Host.Step();
		Assert.True(b.manager._objissure.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		b.manager.ButtonNo();
		Assert.False(b.manager._objissure.activeSelf);
		Host.Press(KeyCode.Mouse0); Host.Step();
		Assert.Equal(1f, Time.timeScale);
		// Declining mid-round goes back to the round in play, not to a new launch.
		Host.Press(KeyCode.Escape); Host.Step();
		b.manager.ButtonNo();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("", b.manager.FeedbackText.text);
		Breakout.Hit(b.still); Breakout.Hit(b.falling);
		// Leaving and confirming with Yes ends the round and shows the result panel with the score
		// of 10.
		b.manager.ButtonIsExitGame();
		b.manager.ButtonYes();
		Assert.True(b.manager._objresult.activeSelf);
		Assert.Equal("10", b.manager.win_you_score.text);

		SceneManager.LoadScene("BreakOut");
		// Restart reloads the same scene, and in the fresh round one hit scores 5, so no bonus
		// carries over from the earlier hits.
		b.manager.Restart();
		Assert.Equal("BreakOut", Scene());
		Host.Step();
		b = new Breakout();
		Host.Step();
		Breakout.Hit(b.still);
		Assert.Equal(5, b.manager.score);
	}

	[Fact]
	public void Puzzle_menu_and_game_screens()
	{
		var ads = Make.Ads();
		// A stored music volume of 0.005 sets the slider to that value and shows the second music
		// sprite. The sound volume, with nothing stored, is 1 and shows the first sprite.
		PlayerPrefs.SetFloat("PuzzleMusicVolume", 0.005f);
		var sprites = new[] { Resources.Load<Sprite>("On"), Resources.Load<Sprite>("Off") };
		var menu = Make.Thing<UIDragMenu>(m =>
		{
			m.GuidePanel = Make.Panel("Guide"); m.MusicSlider = Make.Thing<Slider>(); m.SoundSlider = Make.Thing<Slider>();
			m.MusicAudio = Make.Thing<AudioSource>(); m.SoundAudio = Make.Thing<AudioSource>(); m.FlipClip = Make.Clip("flip");
			m.MusicButton = Make.Thing<Image>(); m.SoundButton = Make.Thing<Image>(); m.MusicSprites = sprites; m.SoundSprites = sprites;
		});
		Host.Step();
		Assert.True(ads.BannerShown);
		Assert.Equal(0.005f, menu.MusicSlider.value);
		Assert.Same(sprites[1], menu.MusicButton.sprite);
		Assert.Equal(1f, menu.SoundAudio.volume);
		Assert.Same(sprites[0], menu.SoundButton.sprite);
		Assert.True(menu.GuidePanel.activeSelf);
		// A flip hides the guide and plays the flip clip once.
		menu.OnFlip();
		Assert.False(menu.GuidePanel.activeSelf);
		Assert.Contains(menu.FlipClip, menu.SoundAudio.oneShots);
		menu.OnMusicValueChanged(0.5f);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("PuzzleMusicVolume"));
		Assert.Equal(0.5f, menu.MusicAudio.volume);
		// Entering a game stores the texture name, loads the puzzle scene and hides the banner. A
		// second menu built afterwards keeps the guide hidden.
		menu.EnterGame("Lion_Zoo");
		Assert.Equal("Lion_Zoo", PlayerPrefs.GetString("PuzzleTextureName"));
		Assert.Equal("PuzzleGame", Scene());
		Assert.False(ads.BannerShown);
		var again = Make.Thing<UIDragMenu>(m => { m.GuidePanel = Make.Panel("Guide"); m.MusicSlider = Make.Thing<Slider>(); m.SoundSlider = Make.Thing<Slider>(); m.MusicAudio = Make.Thing<AudioSource>(); m.SoundAudio = Make.Thing<AudioSource>(); m.MusicButton = Make.Thing<Image>(); m.SoundButton = Make.Thing<Image>(); m.MusicSprites = sprites; m.SoundSprites = sprites; });
		Host.Step();
		Assert.False(again.GuidePanel.activeSelf);

		var icons = Enumerable.Range(0, 23).Select(i => Resources.Load<Sprite>("Icon" + i)).ToArray();
		var game = Make.Thing<UIPuzzleGame>(g =>
		{
			g.PausePanel = Make.Panel("Pause"); g.FailedPanel = Make.Panel("Failed"); g.SuccessPanel = Make.Panel("Success"); g.PeekPanel = Make.Panel("Peek"); g.FireWorks = Make.Panel("Fire");
			g.GameNameText = Make.Thing<Text>(); g.GameIconImage = Make.Thing<Image>(); g.MusicSource = Make.Thing<AudioSource>(); g.GameIcons = icons;
		});
		Host.Step();
		game.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(game.PausePanel.activeSelf);
		// Peeking resumes time and replaces the pause panel with the peek panel.
		game.ShowPeek();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(game.PeekPanel.activeSelf && !game.PausePanel.activeSelf);
		game.HidePeek();
		game.PauseGame(); game.ResumeGame();
		Assert.False(game.PausePanel.activeSelf);
		game.GameFailed();
		// A reset clears both the failed panel and the pause panel.
		game.PauseGame(); game.ResetGame();
		Assert.False(game.FailedPanel.activeSelf || game.PausePanel.activeSelf);
		// Finishing the game shows icon 9, and DownLoad then opens the link for app 10.
		game.GameFinished();
		Assert.Same(icons[9], game.GameIconImage.sprite);
		Assert.Equal("Talking Circus Friends", game.GameNameText.text);
		Assert.True(game.FireWorks.activeSelf);
		game.DownLoad();
		Assert.Equal("market://details?id=com.example.app10", Host.OpenedUrls.Last());
		game.PauseGame();
		// Exiting while paused sets the time scale back to 1 before the menu loads.
		game.ExitGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("PuzzleMenu", Scene());
	}

	[Fact]
	public void Dance_moves_guide_score_additions_and_pay_30_coins_a_point_doubled_by_a_video()
	{
		Make.Ads();
		var player = Make.Panel("Music", true);
		var music = player.AddComponent<AudioSource>();
		// The 4 s ready clip loops while the guide hand cycles through its moves.
		music.clip = Make.Clip("ready", 4);
		music.Play();
		var dancer = Make.Thing<DanceAction>(d => d.gameObject.AddComponent<Animator>());
		var ui = Make.Thing<DanceSceneUI>(d =>
		{
			d.playAction = dancer; d.soundMain = music; d.musicPlayer = player; d.danceChip = Make.Clip("song", 20);
			d.playPanel = Make.Panel("Play", true); d.progressBar = Make.Thing<UIProgressBar>(); d.topAdditions = new[] { Make.Panel("T0"), Make.Panel("T1"), Make.Panel("T2") };
			d.guideHand = Make.Panel("Hand"); d.guideAnim = Make.Thing<Animator>(); d.endAdditions = new[] { Make.Panel("E0"), Make.Panel("E1"), Make.Panel("E2") };
			d.endPanel = Make.Panel("End"); d.coinsLbl = Make.Thing<UILabel>(); d.doubleButton = Make.Panel("Double", true);
			d.particleParent = new GameObject("Particles").transform; d.additionParticle = Enumerable.Range(0, 3).Select(i => Resources.Load<GameObject>("Spark" + i)).ToArray();
			d.backgroundRender = Make.Thing<SpriteRenderer>(); d.backgroundColors = new[] { Color.red, Color.blue };
		});
		Host.Step();
		Assert.True(music.loop);
		Host.Run(3.1f);
		Assert.True(ui.guideHand.activeSelf);
		Assert.Equal("Dance1", ui.guideAnim.firedTriggers.Last());
		Host.Run(25f);
		// Six guide triggers fire in order, and after five more seconds the cycle starts again at
		// Dance1.
		Assert.Equal(new[] { "Dance1", "Dance2", "Dance3", "Dance4", "Dance5", "Dance6" }, ui.guideAnim.firedTriggers);
		Host.Run(5f);
		Assert.Equal("Dance1", ui.guideAnim.firedTriggers.Last());

		// Each StartDance call spawns a particle, so there are three. The repeated 0 lights no
		// extra addition, and the music switches to the 20 s song without looping.
		ui.StartDance(0); ui.StartDance(0); ui.StartDance(2);
		Assert.Same(ui.danceChip, music.clip);
		Assert.False(music.loop);
		Assert.Equal(3, ui.particleParent.childCount);
		Assert.Equal(new[] { true, false, true }, ui.endAdditions.Select(a => a.activeSelf));
		ui.StartDance(1);
		ui.SetBackgroundColor("1");
		Assert.Equal(Color.blue, ui.backgroundRender.color);
		Host.Run(10f);
		// After 10 s of the 20 s song, the progress is about 0.5.
		Assert.Equal(0.5f, ui.progressBar.value, 1);
		Assert.Equal(DanceSceneUI.DanceState.Dance, ui._current_state);
		// Soon after the song ends, the play panel hides and the dancer gets DanceEnd. About 5 s
		// later the end panel opens.
		Host.Run(5.1f);
		Assert.Equal(DanceSceneUI.DanceState.DanceEndReady, ui._current_state);
		Assert.False(ui.playPanel.activeSelf);
		Assert.Equal("DanceEnd", dancer.GetComponent<Animator>().firedTriggers.Last());
		Host.Run(5.1f);
		Assert.True(ui.endPanel.activeSelf);
		// Trace: the three distinct additions (0, 2 and 1) at 30 coins each give 90, which takes
		// the coin total from 50 to 140.
		Assert.Equal("90", ui.coinsLbl.text);
		Assert.Equal(140, PlayerPrefsKey.GetGameCoins());
		// A finished rewarded video doubles the award to 180, adds another 90 to reach 230 and
		// hides the double button.
		Advertisement.SetReady("rewardedVideo", ShowResult.Finished);
		ui.DoubleCoin();
		Assert.Equal("180", ui.coinsLbl.text);
		Assert.Equal(230, PlayerPrefsKey.GetGameCoins());
		Assert.False(ui.doubleButton.activeSelf);
		ui.ClickBackToHome();
		Assert.Equal("GameScene", Scene());
		// With no ad manager, back still goes home.
		MobileAdsManager.Instance = null; Host.LoadedScenes.Clear();
		ui.ClickBackToHome();
		// Exactly one scene load is recorded, to the game scene.
		Assert.Equal(new[] { "GameScene" }, Host.LoadedScenes);
	}
}
