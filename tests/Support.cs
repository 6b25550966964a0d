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
}
