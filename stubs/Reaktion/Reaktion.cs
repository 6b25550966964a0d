// Stand-in for Reaktion (audio-reactive gears), not the real library. The Reaktor's audio input is a
// device: its Output level is the host's to feed.
using System;
using UnityEngine;

namespace Reaktion
{
	/// <summary>The audio analyser; the host sets its Output level (0 to 1).</summary>
	public class Reaktor : MonoBehaviour
	{
		public float Output;
	}

	/// <summary>Links a gear to a Reaktor: the one set here, else one in the gear's parents, else any in the scene.</summary>
	[Serializable]
	public class ReaktorLink
	{
		public Reaktor linkedReaktor;
		public void Initialize(MonoBehaviour owner)
		{
			if (linkedReaktor == null) linkedReaktor = owner.GetComponentInParent<Reaktor>() ?? UnityEngine.Object.FindObjectOfType<Reaktor>();
		}
		public float Output { get { return linkedReaktor == null ? 0f : linkedReaktor.Output; } }
	}

	/// <summary>Maps an input of 0 to 1 onto min..max.</summary>
	[Serializable]
	public class Modifier
	{
		public bool enabled;
		public float min, max = 1f;
		public float Evaluate(float x) { return Mathf.Lerp(min, max, x); }
		public static Modifier Linear(float min, float max) { return new Modifier { enabled = true, min = min, max = max }; }
	}

	/// <summary>Fires when the input rises across the threshold.</summary>
	[Serializable]
	public class Trigger
	{
		public bool enabled = true;
		public float threshold = 0.9f;
		float previous;
		public bool Update(float input)
		{
			bool fire = enabled && previous < threshold && input >= threshold;
			previous = input;
			return fire;
		}
	}
}
