/*
 * Runs only on the first launch. It picks an Android analytics key by matching substrings of the
 * product name, then starts a Flurry session with full logging. The first-load flag is cleared
 * before anything else, so later launches skip this block. If the name matches none of the
 * substrings, the serialized key is used.
 */
using UnityEngine;
using System.Diagnostics;
using Analytics;
using Hash = System.Collections.Generic.Dictionary<string, object>;

public class FlurrySet : MonoBehaviour {

	[Header("Flurry Settings")]
	[SerializeField] private string _iosApiKey = string.Empty;
	[SerializeField] private string _androidApiKey = string.Empty;
	

	void Awake () {
        if (PlayerPrefsKey.IsFirstLoad) {
            PlayerPrefsKey.IsFirstLoad = false;
			if (Application.productName.Contains ("Talking Elephant")) {
				_androidApiKey = "YOUR_FLURRY_API_KEY_ELEPHANT";
			} else if (Application.productName.Contains ("TalkingBunny")) {
				_androidApiKey = "YOUR_FLURRY_API_KEY_BUNNY";
			} else if (Application.productName.Contains ("TalkingParrotCouple")) {
                _androidApiKey = "YOUR_FLURRY_API_KEY_PARROT";
			} else if (Application.productName.Contains ("TalkingSantaClaus")) {
				_androidApiKey = "YOUR_FLURRY_API_KEY_SANTA";
			}
			var flurry = MonoSingleton<Flurry>.Instance;
			flurry.SetLogLevel (LogLevel.All);
			flurry.StartSession (_iosApiKey, _androidApiKey);
		}
	}
	

	/// <summary>
	/// Because of Conditional, calls are removed from builds without UNITY_EDITOR; it logs with
	/// context only when the condition is false.
	/// </summary>
	[Conditional ("UNITY_EDITOR")]
	void Assert (bool condition, string message, Object context) {
		if (condition)
			return;
		UnityEngine.Debug.LogError (message, context);
	}

	[Conditional ("UNITY_EDITOR")]
	void AssertNotNull (object target, string message, Object context) {
	}
}
