// Stand-in for InControl, not the real library: the devices, controls, touch controls and key
// bindings as the scripts use them. The host sets what the player does through Press, Release and
// Set, which InControl does not have.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		int pressedFrame = -1;
		public bool IsPressed { get; private set; }
		/// <summary>True during the frame after the press.</summary>
		public bool WasPressed { get { return pressedFrame == Time.frameCount; } }
		public void Press() { IsPressed = true; pressedFrame = Time.frameCount + 1; }
		public void Release() { IsPressed = false; }
	}

	public class TwoAxisInputControl
	{
		public float X { get; private set; }
		public float Y { get; private set; }
		public void Set(float x, float y) { X = x; Y = y; }
	}

	public class InputDevice
	{
		public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
		public readonly InputControl Action1 = new InputControl(), Action2 = new InputControl(), Action3 = new InputControl();
	}

	/// <summary>A controller slot; whether a controller is plugged in is the host's to say.</summary>
	public class OuyaEverywhereDevice : InputDevice
	{
		public bool IsConnected { get; set; }
		public OuyaEverywhereDevice(int deviceIndex) { }
		public void BeforeAttach() { }
	}

	public abstract class InputDeviceManager
	{
		protected List<InputDevice> devices = new List<InputDevice>();
		public abstract void Update(ulong updateTick, float deltaTime);
	}

	public static class InputManager
	{
		static InputDevice active;
		public static readonly List<InputDevice> Devices = new List<InputDevice>();
		static InputManager() { Engine.OnReset += () => { active = null; Devices.Clear(); }; }
		public static InputDevice ActiveDevice { get { return active ?? (active = new InputDevice()); } }
		public static void AttachDevice(InputDevice device) { if (!Devices.Contains(device)) Devices.Add(device); }
		public static void DetachDevice(InputDevice device) { Devices.Remove(device); }
	}

	/// <summary>The on-screen touch controls; turning them off hides them.</summary>
	public class TouchManager : MonoBehaviour
	{
		static TouchManager instance;
		public bool controlsEnabled = true;
		public static TouchManager Instance { get { if (instance == null) instance = new GameObject("TouchManager").AddComponent<TouchManager>(); return instance; } }
		public static bool ControlsEnabled { get { return Instance.controlsEnabled; } set { Instance.controlsEnabled = value; } }
		void Awake() { instance = this; }
	}

	public class BindingListenOptions
	{
		public bool IncludeKeys = true;
		public bool IncludeModifiersAsFirstClassKeys;
	}

	public abstract class BindingSource { }

	public class KeyBindingSource : BindingSource
	{
		public KeyCombo Control { get; private set; }
		public KeyBindingSource(KeyCombo keyCombo) { Control = keyCombo; }
	}

	public interface BindingSourceListener
	{
		void Reset();
		BindingSource Listen(BindingListenOptions listenOptions, InputDevice device);
	}

	/// <summary>A set of keyboard keys held together.</summary>
	public struct KeyCombo
	{
		static readonly KeyCode[] modifiers = { KeyCode.LeftShift, KeyCode.RightShift, KeyCode.LeftControl, KeyCode.RightControl, KeyCode.LeftAlt, KeyCode.RightAlt };
		KeyCode[] keys;
		public int IncludeCount { get { return keys == null ? 0 : keys.Length; } }
		public bool IsPressed { get { return IncludeCount > 0 && keys.All(Input.GetKey); } }
		public IEnumerable<KeyCode> Keys { get { return keys ?? new KeyCode[0]; } }
		public void Clear() { keys = null; }
		/// <summary>The keys held now; modifiers alone make a combo only when they count as keys.</summary>
		public static KeyCombo Detect(bool modifiersAsKeys)
		{
			var held = Input.held.Where(k => k < KeyCode.Mouse0).OrderBy(k => k).ToArray();
			bool onlyModifiers = held.All(modifiers.Contains);
			return new KeyCombo { keys = held.Length > 0 && (modifiersAsKeys || !onlyModifiers) ? held : null };
		}
	}
}
