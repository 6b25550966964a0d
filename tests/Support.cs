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

	public static GameObject Panel(string name, bool active = false)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		return go;
	}
}
