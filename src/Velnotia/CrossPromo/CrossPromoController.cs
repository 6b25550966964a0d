/*
 * Runs a cross-promotion panel that shows one game from a downloaded JSON list, with its icon and
 * a store link. Awake checks the show cooldown, then either loads the saved JSON and prepares the
 * UI, or downloads it first. Downloads go through DownloadJsonDescriptor and HandleResponse, which
 * save the JSON and call updateUI. updateUI picks the game to promote, and CheckAndLoadImage
 * fetches its icon and may start a once-a-day update check. The static flags and PlayerPrefs keys
 * carry state between these coroutines and across sessions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using MadLevelManager;
using System.IO;
using UnityEngine.UI;

namespace Velnotia.CrossPromo {
	public class CrossPromoController : MonoBehaviour {
		/// <summary>
		/// Singleton that survives scene loads; Awake destroys any later copy.
		/// </summary>
		public static CrossPromoController Instance;
		
		private const string KEY_ENABLED = "IsEnabled";
		private const string KEY_IOS     = "-iOS";
		private const string KEY_ANDROID = "-Android";
		private const string KEY_VERSION = "Version";
		
		private const string KEY_APP_PREFIX  = "games";
		private const string KEY_APP_TITLE   = "name";
		private const string KEY_IMAGE_URL   = "icon";
		private const string KEY_ID          = "pkg";
		
		private const string KEY_FRAME_COLOR      = "FrameColor";
		private const string KEY_NEW_TEXT_COLOR   = "NewTextColor";
		private const string KEY_PLAY_BTN_COLOR   = "PlayBtnColor";
		private const string KEY_TEXT_BTN_COLOR   = "PlayBtnTextColor";
		
		public string DescriptorUrl;
		public string ImageUrl = "http://203.0.113.10/image/";
		public bool LogOn = true;
		
		public GameObject PromoWindow;
		public GameObject PromoButton;
		public UnityEngine.UI.Text debugText;
		public Button PlayBtn;
		public Button OkBtn;
		public Image PromoImage;
		public Image FrameImage;
		public Image NewTextImage;
		public Image PlayBtnText;

		public static bool AdShown = false;
		public static bool AdLoaded = false;

		/// <summary>
		/// Cooldown in hours between shows, passed to CanShowAds; 12 means 43200 seconds must pass.
		/// </summary>
		[SerializeField]
		private int hours = 12;
		private int startImageTag = 0;
		private bool forceReplace = false;

		public delegate void EventHandler();
		public event EventHandler ClosePanelCall;
		/// <summary>
		/// Static, so the current icon URL and package stay shared with any later instance.
		/// </summary>
		private static string _curPromoSpriteUrl = string.Empty;
		private static string _curPromoPkg = string.Empty;
		private int _curPromoIndex;
		private CrossPromoDescriptor _currentDesc;
		/// <summary>
		/// Static flag set by checkForUpdates, so the daily check in CheckAndLoadImage starts at
		/// most once per run.
		/// </summary>
		private static bool _updatesChecked = false;

		/// <summary>
		/// When the cooldown has not passed, nothing is loaded, AdLoaded stays false and
		/// ShowPromoWindow does nothing.
		/// </summary>
		void Awake () {
			if (Instance != null) {
				Destroy (this.gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
			
			if (CanShowAds(hours)) {
				if (Utils.ConfigFileExists()) {
					CrossDebug("----already have adsFull.json---");
					loadConfig();
					StartCoroutine(updateUI());
				} else {
					checkForUpdates();
				}
			} else {
				CrossDebug("----------------No show time---------------");
			}
		}
		
		private void checkForUpdates() {
			CrossDebug("----checkForUpdates----");
			_updatesChecked = true;
			StartCoroutine(DownloadJsonDescriptor());
		}
		
		private void loadConfig() {
			string configFilePath = Utils.GetSettingsFilePath();
			var responseString = File.ReadAllText(configFilePath);
			_currentDesc = ParseResponse(responseString);
		}
		
		private IEnumerator DownloadJsonDescriptor() {
			CrossDebug("----------------DownloadJsonDescriptor---------");
			// AdShown is set before the request and cleared again on a request error or a failed
			// icon download.
			AdShown = true ;
			
			WWW www = new WWW(DescriptorUrl);
			yield return www;
			
			if (www.error != null) {
				AdShown = false ;
				Debug.LogWarning("CrossPromo: WWW error: " + www.error);
			} else {
				CrossDebug("CrossPromo: Descriptor downloaded");
				yield return StartCoroutine(HandleResponse(www.text));
			}
		}
		
		/// <summary>
		/// A descriptor replaces the saved one only when none is saved or its Version is higher.
		/// The equal-version branch just shows the button again.
		/// </summary>
		private IEnumerator HandleResponse(string responseJson) {
			CrossPromoDescriptor newDesc = ParseResponse(responseJson);
			if (Utils.ConfigFileExists()) {
				if (newDesc.Version > _currentDesc.Version) {
					CrossDebug("新下载的json以更新");
					// Deletes the cached icons of the old list so that CheckAndLoadImage downloads
					// the new ones.
					for (int i = 0; i < _currentDesc.AppsCount; i++) {
						string path = Utils.GetImagePath(_currentDesc.Items[i].IconUrl);
						if (File.Exists (path)) {
							File.Delete(path);
						}
					}
					File.WriteAllText(Utils.GetSettingsFilePath(), responseJson);
					// Storing today's day of year stops CheckAndLoadImage from starting another
					// check today.
					PlayerPrefs.SetInt("UpdateAdsFullTime", DateTime.Now.DayOfYear);
					_currentDesc = newDesc;
					// Forced, so CheckAndLoadImage skips the daily check and only shows the
					// button.
					yield return StartCoroutine(updateUI(true));
				} else {
					CrossDebug("CrossPromo: Downloaded version is not new.");
					if (PromoButton != null) {
						PromoButton.SetActive(true);
					}
				}
			} else {
				CrossDebug("CrossPromo: First time file load");
				File.WriteAllText(Utils.GetSettingsFilePath(), responseJson);
				PlayerPrefs.SetInt("UpdateAdsFullTime", DateTime.Now.DayOfYear);
				_currentDesc = newDesc;
				yield return StartCoroutine(updateUI());
			}
			yield return null;
		}
		
		private IEnumerator updateUI(bool _forceReplace = false) {
			startImageTag ++;
			CrossDebug ("**************updateUI*****************");
			if (_currentDesc == null || _currentDesc.AppsCount == 0) {
				Debug.LogWarning("CrossPromo: desciptor is NULL or lists no game");
				yield break;
			}
			
			int index = PlayerPrefs.GetInt ("AdsFullIndex", 0);
			// The stored index wraps around. With 3 games, a stored 3 (saved after showing index
			// 2) becomes 0.
			index = index < _currentDesc.AppsCount ? index : 0;
			_curPromoIndex = index;
			_curPromoSpriteUrl = _currentDesc.Items[index].IconUrl;
			_curPromoPkg = _currentDesc.Items [index].Id;
			// Copied to a field because CheckAndLoadImage, started next, reads it instead of
			// taking a parameter.
			forceReplace = _forceReplace;
			StartCoroutine (CheckAndLoadImage ());
		}
		
		/// <summary>
		/// The icon is cached on disk under a path derived from its URL, so it is downloaded only
		/// when that file is missing.
		/// </summary>
		private IEnumerator CheckAndLoadImage() {
			if (!File.Exists (Utils.GetImagePath(_curPromoSpriteUrl))) {
				CrossDebug ("downloadImage = " + _curPromoSpriteUrl);
				CoroutineWithData cd = new CoroutineWithData(this, downloadImage(_curPromoSpriteUrl));
				yield return cd.coroutine;
				bool isImageLoadSuccess = (bool)cd.result;
				CrossDebug ("图片下载结束");
				if (!isImageLoadSuccess) {
					Debug.LogWarning("CrossPromo: Failded to load image");
					AdShown = false ;
				} else {
					CrossDebug ("图片下载成功");
					AdLoaded = true ;
				}
			} else {
				CrossDebug (" ======= " + _curPromoSpriteUrl + "       Exists");
				AdLoaded = true ;
			}
			if(!forceReplace && !_updatesChecked) {
				// UpdateAdsFullTime holds a day of the year; any other day than today, late last
				// year included, triggers a check. A missing key defaults to today, so it never
				// triggers a new check on its own.
				if (PlayerPrefs.GetInt ("UpdateAdsFullTime", DateTime.Now.DayOfYear) != DateTime.Now.DayOfYear) {
					checkForUpdates();
				} else {
					if (PromoButton != null) {
						PromoButton.SetActive (true);
					}
					_updatesChecked = true;
				}
			} else if (PromoButton != null) {
				PromoButton.SetActive (true);
			}
		}
		
		/// <summary>
		/// Hides the button and runs updateUI again, which picks up the index that ShowPromoWindow
		/// advanced.
		/// </summary>
		public void UpdatePromoSprite() {
			AdLoaded = false ;
			if (PromoButton != null) {
				PromoButton.SetActive (false);
			}
			StartCoroutine(updateUI());
		}
		
		/// <summary>
		/// Opens the window on the loaded promo, its Play button leading to that game's store page,
		/// and hides the banner until HidePromoWindow. The show is recorded for CanShowAds, and the
		/// next game in the list is promoted next time.
		/// </summary>
		public void ShowPromoWindow() {
			if (!AdLoaded) {
				return;
			}
			// The 2x2 size is only a starting size; LoadImage resizes the texture to the cached
			// image.
			Texture2D icon = new Texture2D(2, 2);
			icon.LoadImage(File.ReadAllBytes(Utils.GetImagePath(_curPromoSpriteUrl)));
			PromoImage.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
			// Clearing first stops a new store link being added on every open.
			PlayBtn.onClick.RemoveAllListeners();
			PlayBtn.onClick.AddListener(getBtnAction(_curPromoPkg));
			PromoWindow.SetActive(true);
			if(MobileAdsManager.Instance){
				MobileAdsManager.Instance.HideBannerAds ();
			}
			PlayerPrefs.SetInt("FirstShowCross", 1);
			PlayerPrefs.SetString("AdsLastShowed", DateTime.Now.Ticks.ToString());
			// Only increments; updateUI wraps the index when it reaches the list length.
			PlayerPrefs.SetInt("AdsFullIndex", _curPromoIndex + 1);
		}
		
		/// <summary>
		/// Saves the close time, brings the banner back at the bottom of the screen and raises
		/// ClosePanelCall for subscribers.
		/// </summary>
		public void HidePromoWindow() {
			PlayerPrefsKey.MoreCloseTime = Time.time ;
			PromoWindow.SetActive(false);
			if(MobileAdsManager.Instance){
				MobileAdsManager.Instance.ShowBannerAds (TextAnchor.LowerCenter);
			}
			if(this.ClosePanelCall != null){
				this.ClosePanelCall();
			}
		}
		
		/// <summary>
		/// Reads only Version and the games array; the colour and enable properties keep their
		/// defaults.
		/// </summary>
		private CrossPromoDescriptor ParseResponse(String json) {
			CrossPromoDescriptor desc = new CrossPromoDescriptor();
			
			var obj = JSON.Parse(json);
			desc.Version = obj[KEY_VERSION].AsInt;
			
			var games = obj[KEY_APP_PREFIX].AsArray;
			desc.AppsCount = games.Count;
			for (int i = 0; i < games.Count; i++) {
				var item = parseItem(games[i]);
				desc.Items.Add(item);
			}
			
			return desc;
		}
		
		private static AppItem parseItem(JSONNode node) {
			AppItem item = new AppItem();
			item.AppTitle = node[KEY_APP_TITLE];
			item.IconUrl  = node[KEY_IMAGE_URL];
			item.Id       = node[KEY_ID];
			return item;
		}
		
		private class CrossPromoDescriptor {
			public CrossPromoDescriptor() {
				Items = new List<AppItem>();
			}
			
			public bool IsEnabled { get; set; }
			public Color FrameColor { get; set; }
			public Color NewTextColor { get; set; }
			public Color PlayBtnColor { get; set; }
			public Color PlayBtnTextColor { get; set; }
			public AppItem App { get; set; }
			public int AppsCount { get; set; }
			public int Version { get; set; }
			public List<AppItem> Items { get; set; }
		}
		
		private class AppItem {
			public string AppTitle { get; set; }
			public string IconUrl { get; set; }
			public string Id { get; set; }
			
			public void Print() {
				Debug.Log("Title: " + AppTitle + ", icon url: " + IconUrl + ", id: " + Id);
			}
		}
		
		/// <summary>
		/// Runs a coroutine and keeps the last value it yielded in result. downloadImage yields a
		/// bool last, so callers cast result after waiting on coroutine.
		/// </summary>
		private class CoroutineWithData {
			public CoroutineWithData(MonoBehaviour owner, IEnumerator target) {
				this.target = target;
				this.coroutine = owner.StartCoroutine(Run());
			}
			public UnityEngine.Coroutine coroutine { get; private set; }
			public object result;
			private IEnumerator target;
			
			/// <summary>
			/// Each yielded value is passed on to Unity, so waits such as WaitForSeconds still take
			/// effect.
			/// </summary>
			private IEnumerator Run() {
				while(target.MoveNext())
				{
					result = target.Current;
					yield return result;
				}
			}
		}
		
		/// <summary>
		/// The icon is fetched from ImageUrl plus the icon name. The file is written locally only
		/// on success, and the final yield reports success as a bool.
		/// </summary>
		private IEnumerator downloadImage(string url) {
			CrossDebug ("    start         downloadImage   ");
			WWW www = new WWW(ImageUrl + url);
			// Polls once a second, logging progress, until the request finishes.
			while (!www.isDone) {
				yield return new WaitForSeconds(1f);
				CrossDebug ("    www.progress " + www.progress);
			}
			 
			yield return www;

			if(www.error != null) {
				CrossDebug ("             downloadImage    failed ");
				
				Debug.LogWarning("CrossPromo: WWW error: " + www.error);
				
				yield return false;
			}else {
				CrossDebug ("             downloadImage    success ");
				File.WriteAllBytes(Utils.GetImagePath(url), www.bytes);
				yield return true;
			}
		}
		
		/// <summary>
		/// The closure captures the package id, so each button opens the Android market page for
		/// its own game.
		/// </summary>
		private UnityEngine.Events.UnityAction getBtnAction(string id) {
			return delegate {
				Application.OpenURL("market://details?id=" + id);
			};
		}
		
		/// <summary>
		/// DateTime ticks are 100 ns, so dividing by ten million gives seconds; 432,000,000,000
		/// ticks give 43200 seconds.
		/// </summary>
		private float TimeTicksToSeconds(long ticks){
			CrossDebug ("tickeScend = " + ticks / (1000 * 1000 * 10.0f));
			return ticks > 0 ? ticks / (1000 * 1000 * 10.0f) : 0 ;
		}
		
		/// <summary>
		/// True if the window has never been shown, or if enough seconds have passed since
		/// AdsLastShowed. A stored "0" counts the whole time since year one, which always passes.
		/// </summary>
		public bool CanShowAds(int hour = 0){
			return (PlayerPrefs.GetInt ("FirstShowCross", 0) == 0 || TimeTicksToSeconds(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("AdsLastShowed", "0"))) >= 3600 * hour) ;
		}
		
		public bool CrossPromoLoaded(){
			return AdLoaded;
		}
		
		/// <summary>
		/// Logs only when LogOn is set, and always mirrors the message to debugText if one is
		/// assigned.
		/// </summary>
		private void CrossDebug(string str){
			if(LogOn){
				Debug.Log(str) ;
			}
			if(debugText != null){
				debugText.text = str ;
			}
		}
		
	}
}
