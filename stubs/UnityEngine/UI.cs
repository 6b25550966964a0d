// Stand-in for Unity's uGUI (UnityEngine.UI) and event system (UnityEngine.EventSystems), not the
// real library: the widgets keep their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class CanvasGroup : Behaviour { public float alpha = 1f; }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	/// <summary>Whether the pointer is over a uGUI element is the host's to say (Host.PointerOverUI).</summary>
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
		public bool IsPointerOverGameObject() { return Host.PointerOverUI; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}
	public class MaskableGraphic : Graphic { }
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}
	public class RawImage : MaskableGraphic { public Texture texture; }
	public class Selectable : EventSystems.UIBehaviour { }
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
		/// <summary>
		/// Nothing presses the button here: onClick runs only when code calls Invoke, unlike Unity,
		/// where a click on the button fires it.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	/// <summary>
	/// A plain field that is not clamped and raises no event, unlike Unity's Slider.
	/// </summary>
	public class Slider : Selectable { public float value; }
	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}
