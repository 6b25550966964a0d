using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds objects as a scene would: inactive while their fields are set, then woken.</summary>
static class Make
{
	public static T Thing<T>(Action<T> setup = null, string name = null) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		setup?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	public static MobileAdsManager Ads() { return Thing<MobileAdsManager>(); }

	/// <summary>Makes (or finds) the chain of children named by path under root.</summary>
	public static GameObject Path(GameObject root, string path)
	{
		var t = root.transform;
		foreach (var part in path.Split('/'))
		{
			var next = t.Find(part);
			if (next == null) { next = new GameObject(part).transform; next.SetParent(t, false); }
			t = next;
		}
		return t.gameObject;
	}

	/// <summary>A silent clip of that length (100 samples a second).</summary>
	public static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 100), 1, 100, false); }
	public static Transform At(float x, float y, float z, float yaw = 0f) { var t = new GameObject("Point").transform; t.position = new Vector3(x, y, z); t.rotation = Quaternion.Euler(0, yaw, 0); return t; }
	public static Material Mat(string path) { return Resources.Load<Material>(path); }
	public static SkinnedMeshRenderer Skin(int slots = 1) { var r = Thing<SkinnedMeshRenderer>(); r.sharedMaterials = new Material[slots]; return r; }

	/// <summary>A wide floor whose top is at y = 0.</summary>
	public static void Ground()
	{
		var ground = new GameObject("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);
	}

	public static GameObject Panel(string name, bool active = false)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		return go;
	}
}
