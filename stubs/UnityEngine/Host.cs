// Not part of Unity: the host's part for the example, the tests and anyone driving the game. It steps
// frames, resets the engine, and sets what the player and devices do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> LoadedScenes = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled;
		/// <summary>Whether the pointer is over a uGUI element (EventSystem.IsPointerOverGameObject).</summary>
		public static bool PointerOverUI;

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt = 0.02f) { Engine.Step(dt); }

		/// <summary>Steps frames of dt until that much (unscaled) time has passed.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			double end = Engine.realtime + seconds - 1e-6;
			while (Engine.realtime < end) Engine.Step(dt);
		}

		/// <summary>Destroys every object and clears time, input, PlayerPrefs, saved files and the active scene.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.deltaTime = 0f; Time.unscaledDeltaTime = 0f;
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Log.Clear(); LoadedScenes.Clear(); OpenedUrls.Clear();
			QuitCalled = false; PointerOverUI = false;
			Screen.width = 1280; Screen.height = 720;
			Debug.unityLogger.logEnabled = true;
			if (System.IO.Directory.Exists(Application.persistentRoot)) System.IO.Directory.Delete(Application.persistentRoot, true);
		}

		public static void Pointer(Vector3 screenPosition) { Input.mousePosition = screenPosition; }
		/// <summary>Presses a key or mouse button (KeyCode.Mouse0) for the next frame and holds it.</summary>
		public static void Press(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }

		/// <summary>Queues samples for the microphone to record, one per sample at its recording rate.</summary>
		public static void FeedMicrophone(IEnumerable<float> samples) { foreach (var s in samples) Microphone.fed.Enqueue(s); }

		internal static void Write(LogType type, object message)
		{
			Log.Add(type + ": " + message);
		}
	}
}
