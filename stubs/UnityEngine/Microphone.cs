// Stand-in for Unity's engine (UnityEngine), not the real library: the microphone is a device. The
// host feeds it samples (Host.FeedMicrophone); while recording it writes them, or silence when none
// are waiting, into its clip at the recording rate as real time passes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Microphone
	{
		internal static readonly Queue<float> fed = new Queue<float>();
		static AudioClip clip;
		static bool loop, recording;
		static int position;
		static double carry;

		/// <summary>
		/// Unlike Unity, which lists the machine's recording devices, this stub always gives one
		/// fixed name and ignores every deviceName argument below, so all calls share one
		/// recording.
		/// </summary>
		public static string[] devices { get { return new[] { "Built-in Microphone" }; } }
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			Microphone.loop = loop;
			recording = true;
			position = 0;
			carry = 0;
			return clip;
		}
		public static void End(string deviceName) { recording = false; }
		public static bool IsRecording(string deviceName) { return recording; }
		public static int GetPosition(string deviceName) { return recording ? position : 0; }
		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }

		internal static void Tick(float dt)
		{
			if (!recording || clip == null || clip.destroyed) return;
			carry += dt * clip.frequency;
			int n = (int)carry;
			carry -= n;
			var one = new float[1];
			for (int i = 0; i < n && recording; i++)
			{
				one[0] = fed.Count > 0 ? fed.Dequeue() : 0f;
				clip.SetData(one, position);
				if (++position >= clip.samples) { if (loop) position = 0; else { position = clip.samples; recording = false; } }
			}
		}
		internal static void Reset() { fed.Clear(); clip = null; recording = false; position = 0; }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}
}
