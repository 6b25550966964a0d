/*
 * Tests for small standalone components: hide timers, a delayed sound, self-hiding particles, a
 * spinner, transform and division helpers, fade coroutines, a viewport camera fitted to anchors, a
 * pose-copying LOD set, audio-driven gears, keyboard combo listening and controller slot handling.
 * Each case starts from Host.Reset, builds its objects through Make or plain GameObjects, advances
 * frames with Host.Step or Host.Run, and checks the effect.
 */
using System.Collections;
using System.Linq;
using InControl;
using Reaktion;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
	public ComponentTests() { Host.Reset(); }

	[Fact]
	public void Timers_hide_after_their_delay_and_play_a_sound_unless_disabled_first()
	{
		var hide = Make.Thing<DelayHide>(d => d.DelayTime = 3f);
		Host.Run(1f);
		// Toggling the component does not restart its 3 s delay: it counts from creation, so the
		// object is visible at 2.9 s and hidden by 3.1 s.
		hide.enabled = false; hide.enabled = true;
		Host.Run(1.9f);
		Assert.True(hide.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(hide.gameObject.activeSelf);

		var timer = Make.Thing<audioTimer>(a => { a.StartTime = 1f; a.AudioFile = a.gameObject.AddComponent<AudioSource>(); a.AudioFile.playOnAwake = false; a.AudioFile.clip = AudioClip.Create("tick", 500, 1, 100, false); });
		Host.Run(0.5f);
		timer.gameObject.SetActive(false);
		// The timer must not play while its object is inactive.
		Host.Run(1f);
		Assert.False(timer.AudioFile.isPlaying);
		timer.gameObject.SetActive(true);
		Host.Run(1.05f);
		// The sound starts within 1.05 s of reactivation; the clip is 500 samples at 100 Hz, 5 s
		// long, so it is still playing.
		Assert.True(timer.AudioFile.isPlaying);
	}

	[Fact]
	public void Particles_hide_their_object_when_done_and_a_spinner_turns_each_frame()
	{
		var sparks = Make.Thing<ParticleSystem>(p => p.lifetime = 1f);
		sparks.gameObject.AddComponent<AutoHideParticleSystem>();
		sparks.Play();
		Host.Run(0.5f);
		Assert.True(sparks.gameObject.activeSelf);
		Host.Run(0.6f);
		// With a 1 s lifetime, the object is still visible at 0.5 s and hidden by 1.1 s.
		Assert.False(sparks.gameObject.activeSelf);

		var spinner = Make.Thing<RotatingScript>(r => { r.yRotation = 1; r.SpeedRotation = 5f; });
		Host.Step(); Host.Step(); Host.Step();
		// The spinner turns by its speed each frame, not each second: three steps of 5 make 15
		// degrees.
		Assert.Equal(15f, spinner.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void Helpers_reset_transforms_divide_safely_and_fades_ease_alpha_until_done_or_destroyed()
	{
		var t = new GameObject("T").transform;
		var parent = new GameObject("P");
		parent.transform.position = new Vector3(5, 5, 5);
		t.position = new Vector3(1, 2, 3); t.localScale = Vector3.one * 2; t.rotation = Quaternion.Euler(0, 90, 0);
		t.ResetExcludeScale();
		Assert.Equal(Vector3.zero, t.position);
		// ResetExcludeScale zeroes the position but keeps the scale of 2; ResetToParent moves it
		// onto the parent and sets the scale back to 1.
		Assert.Equal(Vector3.one * 2, t.localScale);
		t.ResetToParent(parent);
		Assert.Equal(parent.transform.position, t.position);
		Assert.Equal(Vector3.one, t.localScale);
		t.localPosition = Vector3.one;
		t.Reset();
		Assert.Equal(Vector3.zero, t.localPosition);
		// Dividing by zero returns 0 instead of infinity.
		Assert.Equal(0f, SpHelper.Divide(5, 0));
		Assert.Equal(2.5f, SpHelper.Divide(5, 2));

		// A 100 s delay keeps the coroutine host active for the whole fade.
		var host = Make.Thing<ParticleSystem>().gameObject.AddComponent<DelayHide>();
		host.DelayTime = 100f;
		var image = Make.Thing<Image>(); var label = Make.Thing<Text>(); var sprite = Make.Thing<UI2DSprite>(); var group = Make.Thing<CanvasGroup>();
		var render = Make.Thing<SpriteRenderer>(); render.sharedMaterial = Resources.Load<Material>("Sprite");
		var clear = new Color(1, 0, 0, 0);
		host.StartCoroutine(MMFade.FadeImage(image, 1f, clear));
		host.StartCoroutine(MMFade.FadeText(label, 1f, clear));
		host.StartCoroutine(MMFade.FadeImage(sprite, 1f, clear));
		host.StartCoroutine(MMFade.FadeSprite(render, 1f, clear));
		host.StartCoroutine(MMFade.FadeCanvasGroup(group, 1f, 0.25f));
		Host.Run(0.5f);
		// Halfway through the 1 s fade only the alpha has moved, and the red and green channels
		// already hold the target's.
		Assert.InRange(image.color.a, 0.3f, 0.7f);
		Assert.Equal(1f, image.color.r);
		Assert.Equal(0f, image.color.g);
		// Destroying one faded target in the middle of its fade must not stop the others.
		Object.Destroy(label.gameObject);
		Host.Run(0.6f);
		Assert.Equal(clear, image.color);
		Assert.Equal(clear, sprite.color);
		Assert.Equal(0f, render.material.color.a);
		Assert.Equal(0.25f, group.alpha);
	}

	[Fact]
	public void The_viewport_camera_fits_its_anchors_and_lod_set_copies_poses_once()
	{
		Screen.width = 1000; Screen.height = 500;
		var source = Make.Thing<Camera>(c => { c.orthographic = true; c.orthographicSize = 5; });
		var topLeft = new GameObject("TL").transform; var bottomRight = new GameObject("BR").transform;
		topLeft.position = source.ScreenToWorldPoint(new Vector3(100, 400, 0));
		bottomRight.position = source.ScreenToWorldPoint(new Vector3(300, 100, 0));
		var view = Make.Thing<UIViewport>(v => { v.sourceCamera = source; v.topLeft = topLeft; v.bottomRight = bottomRight; });
		Host.Step();
		var cam = view.GetComponent<Camera>();
		// Worked numbers: on a 1000 x 500 screen, anchors at pixels (100, 400) and (300, 100) give
		// x 100/1000 = 0.1, y 100/500 = 0.2, width 200/1000 = 0.2 and height 300/500 = 0.6.
		Assert.Equal(0.1f, cam.rect.x, 3); Assert.Equal(0.2f, cam.rect.y, 3); Assert.Equal(0.2f, cam.rect.width, 3); Assert.Equal(0.6f, cam.rect.height, 3);
		Assert.Equal(0.6f, cam.orthographicSize, 3);
		// With one anchor inactive, the viewport camera is switched off.
		topLeft.gameObject.SetActive(false);
		Host.Step();
		Assert.False(cam.enabled);

		var a = new GameObject("A"); var b = new GameObject("B");
		for (int i = 0; i < 2; i++) { Make.Path(a, "a" + i).transform.position = new Vector3(i, 1, 0); Make.Path(b, "b" + i); }
		var lod = Make.Thing<LodSet>(l => { l.Parent = a.transform; l.Parent2 = b.transform; l.CanSet = true; });
		Host.Step();
		// Each child of B takes the position of the child of A with the same index.
		Assert.Equal(new Vector3(1, 1, 0), b.transform.GetChild(1).position);
		a.transform.GetChild(1).position = Vector3.zero;
		Host.Step();
		// Moving A's child afterwards changes nothing, so the poses are copied only once.
		Assert.Equal(new Vector3(1, 1, 0), b.transform.GetChild(1).position);
		Assert.Equal(2, lod.Props2.Count);
	}

	[Fact]
	public void Audio_driven_gears_follow_the_reaktor_level()
	{
		var reaktor = Make.Thing<Reaktor>();
		var dancer = Make.Thing<AnimatorGear>(g => { g.gameObject.AddComponent<Animator>(); g.speed = Modifier.Linear(0.5f, 2f); g.triggerName = "Beat"; });
		var cam = Make.Thing<CameraGear>(g => g.gameObject.AddComponent<Camera>());
		reaktor.Output = 0.5f;
		Host.Step();
		var animator = dancer.GetComponent<Animator>();
		// The linear modifier maps output 0.5 to 0.5 + 0.5 x (2 - 0.5) = 1.25.
		Assert.Equal(1.25f, animator.speed, 3);
		Assert.Empty(animator.firedTriggers);
		Assert.Equal(52.5f, cam.GetComponent<Camera>().fieldOfView, 3);
		Assert.Equal(0.6f, cam.GetComponent<Camera>().rect.width, 3);
		Assert.Equal(0.2f, cam.GetComponent<Camera>().rect.x, 3);
		reaktor.Output = 1f;
		Host.Step(); Host.Step();
		// Over two frames at full output, the trigger fires just once.
		Assert.Equal(new[] { "Beat" }, animator.firedTriggers);
		reaktor.Output = 0.2f; Host.Step();
		reaktor.Output = 0.95f; Host.Step();
		// Dropping to 0.2 and rising to 0.95 fires it a second time.
		Assert.Equal(2, animator.firedTriggers.Count);
		Assert.Equal(0.24f, cam.GetComponent<Camera>().rect.height, 2);
	}

	[Fact]
	public void Key_combo_listening_ignores_keys_held_at_the_start_and_returns_the_first_combo_on_release()
	{
		var listener = new KeyBindingSourceListener();
		var options = new BindingListenOptions();
		Host.Press(KeyCode.A);
		// A key already held when listening starts is ignored, even after it is released.
		Assert.Null(listener.Listen(options, null));
		Host.Step();
		Assert.Null(listener.Listen(options, null));
		Host.Release(KeyCode.A);
		Assert.Null(listener.Listen(options, null));
		Host.Press(KeyCode.LeftControl); Host.Press(KeyCode.S);
		Assert.Null(listener.Listen(options, null));
		Host.Press(KeyCode.D);
		Assert.Null(listener.Listen(options, null));
		Host.Release(KeyCode.S);
		// A combo is returned only when a key of it is released; here that gives S with
		// LeftControl.
		var binding = listener.Listen(options, null) as KeyBindingSource;
		Assert.Equal(new[] { KeyCode.S, KeyCode.LeftControl }, binding.Control.Keys);
		// With keys excluded from the options, nothing is returned.
		Assert.Null(listener.Listen(new BindingListenOptions { IncludeKeys = false }, null));
	}

	/// <summary>
	/// Exposes the manager's device list by index so the test can connect and disconnect single
	/// slots.
	/// </summary>
	class Slots : OuyaEverywhereDeviceManager { public OuyaEverywhereDevice Slot(int i) { return (OuyaEverywhereDevice)devices[i]; } }

	[Fact]
	public void Controller_slots_attach_a_device_that_connects_and_detach_one_that_leaves_once_each()
	{
		var slots = new Slots();
		slots.Update(1, 0.02f);
		Assert.Empty(InputManager.Devices);
		slots.Slot(2).IsConnected = true;
		slots.Update(2, 0.02f);
		slots.Update(3, 0.02f);
		// Slot 2 is attached once, even over two updates.
		Assert.Equal(new InputDevice[] { slots.Slot(2) }, InputManager.Devices);
		slots.Slot(2).IsConnected = false;
		slots.Slot(0).IsConnected = true;
		slots.Update(4, 0.02f);
		// Disconnecting slot 2 and connecting slot 0 in the same update swaps them.
		Assert.Equal(new InputDevice[] { slots.Slot(0) }, InputManager.Devices);
	}
}
