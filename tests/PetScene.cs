/*
 * Builds a talking pet for the pet tests: a main camera at (0, 1, -10), an idle position at (0, 0,
 * 1), and a pet at (0, 0, 0.5). The pet carries the animator, two audio sources, the repeat state
 * machine and PlayerAniController with its clips and touchable parts. The optional setup callback
 * runs before the pet is switched on. Drag and Tap turn screen points into mouse presses through
 * Host.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A play scene with the talking pet, its camera and its touchable body parts.</summary>
class PetScene
{
	public GameObject pet;
	public Camera cam;
	public PlayerAniController control;
	public RepeatStateMachine repeat;
	public Animator animator;
	public AudioSource voice, mic;
	public Transform idlePos;

	public PetScene(PlayerAniController.PlayerType type = PlayerAniController.PlayerType.Dog, System.Action<PetScene> setup = null)
	{
		// An EventSystem is added only if none exists, so a test may create its own first.
		if (EventSystem.current == null) Make.Thing<EventSystem>();
		cam = Make.Thing<Camera>(c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 1, -10); });
		idlePos = new GameObject("PlayerPos").transform;
		idlePos.position = new Vector3(0, 0, 1);
		pet = new GameObject("Pet");
		// The pet is kept inactive until setup has run, so any extra components and fields are in
		// place when it starts.
		pet.SetActive(false);
		pet.transform.position = new Vector3(0, 0, 0.5f);
		animator = pet.AddComponent<Animator>();
		voice = pet.AddComponent<AudioSource>();
		// mic is the source the repeat machine records into and plays back from; voice plays the
		// controller's clips.
		mic = pet.AddComponent<AudioSource>();
		repeat = pet.AddComponent<RepeatStateMachine>();
		repeat.AudioSouceSet = mic;
		control = pet.AddComponent<PlayerAniController>();
		control.CurrentPlayerType = type;
		control.AudioSet = voice;
		control.PlayerPos = idlePos;
		// Each clip is 50 samples on one channel at 100 Hz, half a second long: 10 numbered action
		// clips and 8 touch clips.
		control.BigActions = Enumerable.Range(1, 10).Select(i => AudioClip.Create("action" + i, 50, 1, 100, false)).ToArray();
		control.TouchActions = Enumerable.Range(1, 8).Select(i => AudioClip.Create("touch" + i, 50, 1, 100, false)).ToArray();
		control.BlendShapes = pet.AddComponent<SkinnedMeshRenderer>();
		control.HeadPos = Part("Head", 2f);
		// Parts sit at local height 2 (head), 1 (belly, and tail at x = 2) and 0 (feet at x =
		// ±0.6).
		Part("Belly", 1f); Part("LeftFeet", 0f, -0.6f); Part("RightFeet", 0f, 0.6f); Part("Tail", 1f, 2f);
		control.ClickHeadEffect = new GameObject("Stars");
		control.ClickHeadEffect.SetActive(false);
		setup?.Invoke(this);
		pet.SetActive(true);
	}

	Transform Part(string name, float y, float x = 0f)
	{
		// Each part is a 0.8 box collider on the PlayerAni layer, and taps aim at these boxes.
		var box = new GameObject(name) { layer = LayerMask.NameToLayer("PlayerAni") }.AddComponent<BoxCollider>();
		box.size = new Vector3(0.8f, 0.8f, 0.8f);
		box.transform.SetParent(pet.transform, false);
		box.transform.localPosition = new Vector3(x, y, 0);
		return box.transform;
	}

	public Vector3 ScreenOf(string part) { return cam.WorldToScreenPoint(pet.transform.Find(part).position); }

	/// <summary>The player's finger: down at from, up at to after the given time.</summary>
	public static void Drag(Vector3 from, Vector3 to, float seconds = 0.06f)
	{
		Host.Pointer(from);
		Host.Press(KeyCode.Mouse0);
		Host.Step();
		// 0.04 is taken off the wait, so the default 0.06 waits 0.02 between the step after the
		// press and the release.
		Host.Run(seconds - 0.04f);
		Host.Pointer(to);
		Host.Release(KeyCode.Mouse0);
		Host.Step();
	}
	public void Tap(string part) { Drag(ScreenOf(part), ScreenOf(part)); }

	/// <summary>Stands in for the controller: the pet idles, so it may be touched and may speak.</summary>
	public void Idle() { animator.currentState.tag = "Idle"; animator.currentState.name = "idle"; }
}
