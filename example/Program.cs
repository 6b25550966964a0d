// The host's part only: builds the first scene (the splash with its managers) in code, steps frames,
// and prints where the program went.
using System;
using Analytics;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static void Main(string[] args)
	{
		Application.productName = args.Length > 0 ? args[0] : "Talking Elephant";
		SceneManager.LoadScene("StartScreen");

		var ads = new GameObject("MobileAdsManager");
		ads.AddComponent<MobileAdsManager>();
		var splash = new GameObject("StartScreen");
		splash.SetActive(false);
		splash.AddComponent<StartScreen>().FirstLevel = "GameScene";
		splash.AddComponent<FlurrySet>();
		splash.SetActive(true);

		Host.Run(3.5f);

		Console.WriteLine("Product: " + Application.productName);
		Console.WriteLine("Analytics keys: " + string.Join(", ", MonoSingleton<Flurry>.Instance.AndroidApiKeys));
		Console.WriteLine("Interstitial requests: " + MobileAdsManager.Instance.InterstitialRequests);
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
	}
}
