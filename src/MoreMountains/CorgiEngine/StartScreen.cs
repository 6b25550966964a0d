/*
 * Starts an analytics session and then moves on to the first level after a fixed delay. Awake
 * picks an Android key by checking the app's product name, then its bundle identifier, against a
 * fixed list, and starts the session with both platform keys. Start asks the ads manager for an
 * interstitial if none is ready, then loads the FirstLevel scene three seconds later.
 */
namespace MoreMountains.CorgiEngine
{
	using System;
	using Analytics;
	using DG.Tweening;
	using MoreMountains.Tools;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	public class StartScreen : MonoBehaviour 
	{
		/// <summary>
		/// FirstLevel is passed to SceneManager.LoadScene as a scene name, so it must match a scene
		/// included in the build.
		/// </summary>
		[Header("Normal")]
		public string FirstLevel;

		[Header("Flurry")]
		[SerializeField] private string _iosApiKey = string.Empty;
		[SerializeField] private string _androidApiKey = string.Empty;

		private void Awake()
		{
			IAnalytics flurry = MonoSingleton<Flurry>.Instance;

			// CompareTo returns 0 only for equal strings, so each branch needs an exact match; the
			// chain stops at the first match, and all product-name checks run before any
			// identifier check.
			if( Application.productName.CompareTo("Talking Elephant") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_ELEPHANT";
			}
			else if( Application.productName.CompareTo("Talking Bunny") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_BUNNY";
			}
			else if( Application.productName.CompareTo("Talking Parrot Couple") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_PARROT_COUPLE";
			}
			else if( Application.productName.CompareTo("Talking Santa Claus") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_SANTA_CLAUS";
			}
			else if( Application.productName.CompareTo("Talking Lion") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_LION";
			}
			else if( Application.productName.CompareTo("Talking Bear Plush") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_BEAR_PLUSH";
			}
			else if( Application.productName.CompareTo("Talking Panda") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_PANDA";
			}
			else if( Application.productName.CompareTo("Talking Clown") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_CLOWN";
			}
			else if( Application.identifier.CompareTo("talking.toy.funny.mouse") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_MOUSE";
			}
			else if( Application.identifier.CompareTo("talking.toy.funny.cat") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_CAT";
			}
			else if( Application.identifier.CompareTo("talking.toy.funny.dog") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_DOG";
			}
			else if( Application.identifier.CompareTo("talking.toy.sweet.girl") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_SWEET_GIRL";
			}
			else if( Application.identifier.CompareTo("talking.toy.pretty.girl") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_PRETTY_GIRL";
			}
			else if( Application.identifier.CompareTo("talking.toy.funny.circus") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_CIRCUS";
			}
			else if( Application.identifier.CompareTo("talking.toy.funny.crocodile") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_CROCODILE";
			}
			else if( Application.identifier.CompareTo("talking.toy.funny.fox") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_FOX";
			}
			else if( Application.identifier.CompareTo("talking.toy.funny.gorilla") == 0 )
			{
				_androidApiKey = "FLURRY_API_KEY_GORILLA";
			}
			else if( Application.identifier.Contains("talking.toy.tyrannosaurus.rex") )
			{
				_androidApiKey = "FLURRY_API_KEY_TYRANNOSAURUS_REX";
			}
			else if( Application.identifier.Contains("talking.toy.funny.giraffe") )
			{
				_androidApiKey = "FLURRY_API_KEY_GIRAFFE";
			}
			else
			{
				// With no match the Android key keeps its inspector value, and the session below
				// still starts with it.
				Debug.LogError("No Equal Id");
			}

			flurry.SetLogLevel(LogLevel.All);
			flurry.StartSession(_iosApiKey, _androidApiKey);
		}

		protected virtual void Start()
		{
			if( !MobileAdsManager.Instance.IsInterstitialReady )
				MobileAdsManager.Instance.RequestInterstitial();
			
			// Invoke finds the method by name, so renaming WaitToLoadScene stops the load without
			// a compile error; the delay runs on scaled time, so a timeScale of 0 holds it back.
			Invoke("WaitToLoadScene", 3f);
		}

		private void WaitToLoadScene()
		{
			SceneManager.LoadScene(FirstLevel);
		}
	}
}
