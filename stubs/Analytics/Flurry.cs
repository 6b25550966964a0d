// Stand-in for the analytics SDK (namespace Analytics: MonoSingleton, Flurry, IAnalytics), not the
// real service: it records the session it was given and sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
	public enum LogLevel { All, Debug, Info, Warn, Error, Assert }

	public interface IAnalytics
	{
		void SetLogLevel(LogLevel level);
		void StartSession(string iosApiKey, string androidApiKey);
	}

	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry>, IAnalytics
	{
		public LogLevel Level { get; private set; }
		/// <summary>The Android key of each session started, in order.</summary>
		public readonly List<string> AndroidApiKeys = new List<string>();

		public void SetLogLevel(LogLevel level) { Level = level; }
		public void StartSession(string iosApiKey, string androidApiKey) { AndroidApiKeys.Add(androidApiKey); }
	}
}
