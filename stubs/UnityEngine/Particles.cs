// Stand-in for Unity's engine (UnityEngine), not the real library: particle systems and legacy GUI
// text. Particles are counted, not drawn: they live for their lifetime after being played or emitted.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float lifetime = 1f;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float left;
		[NonSerialized] public int particleCount;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; left = lifetime; }
		public void Stop() { playing = false; }
		public void Emit(int count) { particleCount += count; left = lifetime; }
		public bool IsAlive() { return playing && loop || left > 0f; }
		internal override void EngineUpdate()
		{
			if (left <= 0f) return;
			left -= Time.deltaTime;
			if (left <= 0f) { particleCount = 0; if (!loop) playing = false; }
		}
	}

	public class GUIText : Behaviour { public string text = ""; }

	/// <summary>Editor drawing; nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
