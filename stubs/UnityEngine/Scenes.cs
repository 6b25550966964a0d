// Stand-in for Unity's engine (UnityEngine.SceneManagement), not the real library: scenes are not
// written here, so loading one makes it the active scene and leaves it empty.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		internal string scene;
	}
}

namespace UnityEngine.SceneManagement
{

	public struct Scene
	{
		readonly string _name;
		internal Scene(string name) { _name = name; }
		public string name { get { return _name; } }
	}

	public static class SceneManager
	{
		internal static string activeName = "";
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		static SceneManager() { Engine.OnReset += () => { activeName = ""; loading.Clear(); }; }

		public static Scene GetActiveScene() { return new Scene(activeName); }

		/// <summary>Makes the scene active and destroys every object that DontDestroyOnLoad does not keep.</summary>
		public static void LoadScene(string sceneName)
		{
			foreach (var go in Engine.objects.ToArray())
				if (go.transform.parent == null && !go.keep && !go.destroyed) Engine.DestroyNow(go);
			activeName = sceneName;
			Host.LoadedScenes.Add(sceneName);
		}

		/// <summary>Progress climbs to 0.9 over frames; the switch waits for allowSceneActivation.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { scene = sceneName };
			loading.Add(op);
			return op;
		}
		internal static void StepAsync()
		{
			foreach (var op in loading.ToArray())
			{
				op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					loading.Remove(op);
					LoadScene(op.scene);
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}
	}
}
