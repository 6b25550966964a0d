// Stand-in for Unity Ads (UnityEngine.Advertisements), not the real library: an ad service, not
// rebuilt. No ad is ready and none pays unless a test's own call (SetReady) says so.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();
		public static readonly List<string> Shown = new List<string>();
		static Advertisement() { Engine.OnReset += () => { ready.Clear(); Shown.Clear(); }; }

		/// <summary>Not Unity's: a test makes one ad of this placement ready, ending with the given result.</summary>
		public static void SetReady(string placementId, ShowResult result) { ready[placementId] = result; }

		public static bool IsReady(string placementId) { return placementId != null && ready.ContainsKey(placementId); }
		public static void Show(string placementId, ShowOptions options)
		{
			var result = ShowResult.Failed;
			if (placementId != null && ready.TryGetValue(placementId, out result)) { ready.Remove(placementId); Shown.Add(placementId); }
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
