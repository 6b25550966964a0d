// Stand-in for Unity's engine (UnityEngine), not the real library: audio clips hold real samples,
// and a playing source's time runs with the frames. Nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		[NonSerialized] float[] data = new float[0];
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public int samples { get { return data.Length / Math.Max(1, channels); } }
		public float length { get { return samples / (float)frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}
		/// <summary>Copies samples out from offsetSamples on, wrapping around the clip's end.</summary>
		public bool GetData(float[] buffer, int offsetSamples)
		{
			if (data.Length == 0) return false;
			for (int i = 0; i < buffer.Length; i++) buffer[i] = data[(offsetSamples * channels + i) % data.Length];
			return true;
		}
		public bool SetData(float[] buffer, int offsetSamples)
		{
			if (data.Length == 0) return false;
			for (int i = 0; i < buffer.Length; i++) data[(offsetSamples * channels + i) % data.Length] = buffer[i];
			return true;
		}
	}


	/// <summary>time runs while playing; playback ends at the clip's length unless loop. One-shots are recorded.</summary>
	public class AudioSource : Behaviour
	{
		AudioClip _clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] public readonly List<AudioClip> oneShots = new List<AudioClip>();
		[NonSerialized] bool playing;
		[NonSerialized] float _time;

		public AudioClip clip { get { return _clip; } set { _clip = value; _time = 0f; playing = false; } }
		public bool isPlaying { get { return playing; } }
		public float time { get { return _time; } set { _time = value; } }
		public int timeSamples { get { return _clip == null ? 0 : (int)(_time * _clip.frequency); } set { _time = _clip == null ? 0 : value / (float)_clip.frequency; } }

		void Awake() { if (playOnAwake && _clip != null) Play(); }
		public void Play() { if (_clip != null) playing = true; }
		public void Stop() { playing = false; _time = 0f; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) oneShots.Add(clip); }

		/// <summary>The samples under the play head, from the clip itself.</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			Array.Clear(samples, 0, samples.Length);
			if (!playing || _clip == null || _clip.samples == 0) return;
			var all = new float[samples.Length * _clip.channels];
			_clip.GetData(all, timeSamples);
			for (int i = 0; i < samples.Length; i++) samples[i] = all[i * _clip.channels + Math.Min(channel, _clip.channels - 1)] * (mute ? 0f : volume);
		}

		internal override void EngineUpdate()
		{
			if (!playing) return;
			_time += Time.deltaTime * pitch;
			if (_time >= _clip.length)
			{
				if (loop && _clip.length > 0) _time %= _clip.length;
				else { playing = false; _time = 0f; }
			}
		}
	}
}
