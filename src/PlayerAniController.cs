/*
 * Turns pointer input and UI button presses into Animator parameters, sounds and integer-coded
 * events for one character. Update sorts a press and release into a tap or a swipe. A tap is
 * raycast onto a body-part collider, and both end in ClickPartsAni. Buttons go through
 * AnimalAniSet, which may show an interstitial or video ad before ActionAnimation changes the
 * action. Behaviour branches on CurrentPlayerType throughout. Awake must cache the Animator and
 * RepeatStateMachine before Start runs EnterScreen, and most paths set repeatSet back to
 * PlayAction.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class PlayerAniController : MonoBehaviour
{
		/// <summary>
		/// Local pose captured in Awake before any animation moves the transform;
		/// ResetPlayerStartPos restores it.
		/// </summary>
		private Vector3 startPosition = Vector3.zero;
		/// <summary>
		/// Several methods below branch on explicit lists of these members, so a new member takes
		/// the else paths of ActionAnimation, ClickPartsAni and ClickHeadJudge unless it is added
		/// to those lists.
		/// </summary>
		public enum PlayerType
		{
				Tyrannosaurus,
				Panda,
				Clown,
				Mouse,
				ParrotCouple,
				Cat,
				Dog,
				SweetGirl,
				ThreeLion,
				ThreeElephant,
				ThreeGiraffe,
				Crocodile,
				Rabbit,
				Fox,
				KingKong,
				PrettyGirl,
				Giraffe,
				Donkey,
				Elephant,
				BearPlush,
				Santa,
				Default,
		}

		public PlayerType CurrentPlayerType;

		public enum SceneType
		{
				OutDoor,
				KitchenRoom,
				LivingRoom,
				BedRoom,
		}

		/// <summary>
		/// Only read in EnterScreen, where KitchenRoom skips the entry sound.
		/// </summary>
		public SceneType CurrentScene;


		/// <summary>
		/// BigActions is indexed by ActionNumber - 1. TouchActions is indexed by touch type - 1,
		/// its last element serves swipe 7, and element 6 plays in EnterScreen, so it needs at
		/// least eight entries for leg and tail taps.
		/// </summary>
		public AudioClip[] BigActions;
		public AudioClip[] TouchActions;
		/// <summary>
		/// Single source for all non-one-shot sounds, so a new clip cuts off the current one;
		/// IsCanSpeak also reads its playing state.
		/// </summary>
		public AudioSource AudioSet;
		public SkinnedMeshRenderer BlendShapes;
		/// <summary>
		/// ResetPlayerIdlePos copies its world position but its local rotation.
		/// </summary>
		public Transform PlayerPos;
		private Quaternion startRotation;
		[HideInInspector]
		public Animator playerAni;

		#region // Parts Click Active
		/// <summary>
		/// Recorded on press and compared on release to tell taps from swipes.
		/// </summary>
		private Vector3 TouchBegin;
		private float TouchBeginTime;
		#endregion
		#region 双击头部
		[Header ("Click Head")]
		public Transform HeadPos;
		public Vector3 EffectOffset;
		public GameObject ClickHeadEffect;
		/// <summary>
		/// Counts head taps that each follow the previous one within 2 s; ClickHeadDelay triggers
		/// the fall at 5.
		/// </summary>
		public int ClickHeadNumber;
		/// <summary>
		/// Time of the last head tap; 0 means no tap yet, which starts the count at 0.
		/// </summary>
		public float BeforeTime;
		#endregion
		/// <summary>
		/// Both components must be on this GameObject; repeatSet is overwritten here whatever the
		/// Inspector held.
		/// </summary>
		void Awake ()
		{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				playerAni = gameObject.GetComponent<Animator> ();
				repeatSet = gameObject.GetComponent<RepeatStateMachine> ();
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
				startPosition = transform.localPosition;
				startRotation = transform.localRotation;
		}

		void Start ()
		{
				// The swipe threshold grows with screen width, 80 px per 480 px, so the default of
				// 80 applies only until Start. At 1080 px wide it becomes 180 px.
				MoveDistance = 80f * Screen.width / 480f;
				playerAni.enabled = true;
				EnterScreen ();
		}

		/// <summary>
		/// The Animator stays off while this component is disabled.
		/// </summary>
		void OnDisable ()
		{
				playerAni.enabled = false;
		}
		//move default value
		public bool isMove = false;

		void Update ()
		{
				if (isMove) {
						return;
				}
				// A press or release over UI clears isCanClick, so a gesture that starts or ends
				// on a UI element does nothing.
				if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonUp (0)) {
						if (PlayerPrefsKey.IsMouseOverUI) {
								isCanClick = false;
								return;
						}
				}
				if (PlayerPrefsKey.IsMouseOverUGUI) {
						isCanClick = false;
						return;
				}
				// A press is recorded only when a main camera exists, because the tap path
				// raycasts from it.
				if (Input.GetMouseButtonDown (0) && Camera.main) {
						TouchBegin = Input.mousePosition;
						TouchBeginTime = Time.time;
						isCanClick = true;
				}
				if (Input.GetMouseButtonUp (0) && isCanClick) {
						float offsetX = Input.mousePosition.x - TouchBegin.x;
						float offsetY = Input.mousePosition.y - TouchBegin.y;
						// A tap is a release within 0.2 s that moved no more than MoveDistance on
						// either axis. At 480 px wide, moving 60 px in 0.15 s is a tap, while the
						// same move over 0.3 s falls to the swipe branch and matches no direction.
						if (Time.time - TouchBeginTime <= 0.2f && isCanClick && Math.Abs (offsetX) <= MoveDistance && Math.Abs (offsetY) <= MoveDistance) {
								Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
								RaycastHit hit;
								// The ray is 800 units long and sees only the PlayerAni layer; the
								// collider's name picks the touch type, and any other name does
								// nothing.
								if (Physics.Raycast (ray, out hit, 800, 1 << LayerMask.NameToLayer ("PlayerAni"))) {
										if (hit.collider.name == "Head") {
												ClickPartsAni (1);//Head
										} else if (hit.collider.name == "Belly") {
												ClickPartsAni (2);//Belly
										} else if (hit.collider.name == "LeftFeet") {
												ClickPartsAni (3);//Left Feet
										} else if (hit.collider.name == "RightFeet") {
												ClickPartsAni (4);//Right Feet
										} else if (hit.collider.name == "Leg" || hit.collider.name == "Tail") {
												ClickPartsAni (8);//Leg Or Tail
										}
								}
						} else if (isCanClick) {
								if (offsetX < -MoveDistance) {
										ClickPartsAni (5);//Turn Left
								} else if (offsetX > MoveDistance) {
										ClickPartsAni (6);//Turn Right
								} else if (Math.Abs (offsetY) > MoveDistance) {
										ClickPartsAni (7);//Left Or Right Flip
								}
						}
						
				}
		}
		/// <summary>
		/// True from a recorded press until UI or a drag clears it; when false, the release is
		/// ignored.
		/// </summary>
		bool isCanClick = true;
		float MoveDistance = 80f;

		/// <summary>
		/// Last requested action; kept in a field because ActionAnimation may run later from an ad
		/// callback.
		/// </summary>
		int ActionNumber = 1;
		/// <summary>
		/// The string comes from a UI button and must parse as an integer, or int.Parse throws.
		/// </summary>
		public void ClickAniButton (string name)
		{
				AnimalAniSet (name);
		}

		private void AnimalAniSet (string name)
		{
				// The field is updated before the EnterGame check, so an ignored press still
				// changes ActionNumber.
				int actionNumber = int.Parse (name);
				ActionNumber = actionNumber;
				if (playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("EnterGame")) {
						return;
				}
				if (ClickHeadEffect != null && ClickHeadEffect.activeSelf) {
						ClickHeadEffect.SetActive (false);
				}

				// Once the limit reaches 20, ads are skipped and the counter below is no longer
				// incremented.
				if (PlayerPrefsKey.GameSceneAdsShowNumMax >= 20) {
						ActionAnimation ();
						return;
				}
				if (PlayerPrefsKey.GameSceneAdsShowNum >= PlayerPrefsKey.GameSceneAdsShowNumMax && MobileAdsManager.Instance) {
						if (MobileAdsManager.Instance.IsInterstitialReady) {
								// The action waits for the interstitial to close; AdsCall
								// unsubscribes itself, so each close plays one action.
								MobileAdsManager.Instance.InterstitialClosed += AdsCall;
								MobileAdsManager.Instance.ShowInterstitial ();			
								PlayerPrefsKey.GameSceneAdsShowNum = 0;
								// The limit grows by 1 up to 6, then by 2 (6, 8, 10 … 20), which
								// then turns ads off through the check above.
								if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5) {
										PlayerPrefsKey.GameSceneAdsShowNumMax++;
								} else {
										PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
								}
						} else {
								// With no interstitial ready, one is requested for later and a
								// video ad is tried instead; its callback plays the action
								// whatever the result.
								MobileAdsManager.Instance.RequestInterstitial ();

								if (MobileAdsManager.Instance.IsVideoAdReady) {
										ShowOptions options = new ShowOptions ();
										options.resultCallback = (result) => {
												ActionAnimation ();
										};
										Advertisement.Show ("video", options);
										PlayerPrefsKey.GameSceneAdsShowNum = 0;
										if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5) {
												PlayerPrefsKey.GameSceneAdsShowNumMax++;
										} else {
												PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
										}
								} else {
										ActionAnimation ();
								}
								
						}
				} else {
						ActionAnimation ();
				}
				// Runs even after the counter was just reset, so the count is 1 right after an ad.
				PlayerPrefsKey.GameSceneAdsShowNum++;
		}

		void AdsCall ()
		{
				MobileAdsManager.Instance.InterstitialClosed -= AdsCall;
				ActionAnimation ();			
		}

		/// <summary>
		/// Parameters, sound and events change only when ActionNumber differs from the action
		/// GetCurrentAniType reads from the Animator. Repeating the current action triggers at most
		/// EnterAction, then ExitSleep.
		/// </summary>
		private void ActionAnimation ()
		{
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
				if (CurrentPlayerType == PlayerType.PrettyGirl) {
						// For PrettyGirl in or entering a GuessGame state, only MoveComplete with
						// 33 is raised and the Animator is left alone.
						if (playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("GuessGame") || (playerAni.IsInTransition (0) && playerAni.GetNextAnimatorStateInfo (0).IsTag ("GuessGame"))) {
								if (MoveComplete != null) {
										MoveComplete (this, 33);
								}
								Debug.Log ("-----------------------");
								return;
						}
				}
				// For these types, 20 and 21 are only forwarded to listeners. Otherwise
				// EnterAction fires only for a new action and never while moving into a BigAction
				// state.
				if (CurrentPlayerType == PlayerType.Clown || CurrentPlayerType == PlayerType.Mouse || CurrentPlayerType == PlayerType.Cat || CurrentPlayerType == PlayerType.Dog || CurrentPlayerType == PlayerType.ThreeLion || CurrentPlayerType == PlayerType.ThreeGiraffe || CurrentPlayerType == PlayerType.ThreeElephant || CurrentPlayerType == PlayerType.Crocodile || CurrentPlayerType == PlayerType.Fox || CurrentPlayerType == PlayerType.KingKong || CurrentPlayerType == PlayerType.Tyrannosaurus 
						|| CurrentPlayerType == PlayerType.Giraffe || CurrentPlayerType == PlayerType.Donkey) {
						if (ActionNumber == 20 || ActionNumber == 21) {
								if (MoveComplete != null) {
										MoveComplete (this, ActionNumber);
								}
								return;
						}
						if (playerAni.IsInTransition (0)) {
								if (playerAni.GetNextAnimatorStateInfo (0).IsTag ("BigAction")) {
										return;
								}
						}
						if (ActionNumber != GetCurrentAniType ()) {
								playerAni.SetTrigger ("EnterAction");
						}
				} else if (!playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("BigAction") && (!playerAni.IsInTransition (0) || !playerAni.GetNextAnimatorStateInfo (0).IsTag ("BigAction"))) {
						playerAni.SetTrigger ("EnterAction");
				}

				// For the types handled by the else branch above, this block runs even while a
				// BigAction state plays, so ActionType and the sound can change without a new
				// trigger.
				if (ActionNumber != GetCurrentAniType ()) {
						if (CurrentPlayerType == PlayerType.Panda || CurrentPlayerType == PlayerType.Fox || CurrentPlayerType == PlayerType.KingKong || CurrentPlayerType == PlayerType.Cat || CurrentPlayerType == PlayerType.Tyrannosaurus) {
								ResetPlayerIdlePos ();
						}
						playerAni.SetInteger ("ActionType", ActionNumber);
						// ActionNumber 0, or one beyond the clip array, plays no sound.
						if (ActionNumber >= 1 && (ActionNumber - 1) < BigActions.Length) {
								PlayAudio (BigActions [ActionNumber - 1], true);
						}
						if (MoveComplete != null) {
								MoveComplete (this, ActionNumber);
						}
						if (ParticleSet != null) {
								ParticleSet (this, 0);
						}
				}
				ExitSleep ();
		}

		/// <summary>
		/// Raises MoveComplete with 33 for PrettyGirl only; it does nothing for other types.
		/// </summary>
		public void StopBigAction ()
		{
				if (CurrentPlayerType == PlayerType.PrettyGirl && MoveComplete != null) {
						if (MoveComplete != null) {
								MoveComplete (this, 33);
						}
				}
		}

		/// <summary>
		/// Listeners get -1 before the pose reset and the EnterGame trigger. While the
		/// EnterGame-tagged state plays, button actions and touches are ignored.
		/// </summary>
		public void EnterScreen ()
		{
				if (MoveComplete != null) {
						MoveComplete (this, -1);
				}
				ExitSleep ();
				ResetPlayerStartPos ();
				playerAni.SetTrigger ("EnterGame");
				if (MovePrologue != null) {
						MovePrologue (this, 0);
				}
				if (ParticleSet != null) {
						ParticleSet (this, 0);
				}
				if (CurrentScene != SceneType.KitchenRoom) {
						PlayAudio (TouchActions [6], true);
				}
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		}

		public void ResetPlayerStartPos ()
		{
				transform.localPosition = startPosition;
				transform.localRotation = startRotation;
		}

		/// <summary>
		/// Uses the world position but the local rotation of PlayerPos.
		/// </summary>
		public void ResetPlayerIdlePos ()
		{
				transform.position = PlayerPos.position;
				transform.localRotation = PlayerPos.localRotation;
		}

		/// <summary>
		/// Only Tyrannosaurus has a shape index, 7, set to full weight; for other types this is a
		/// no-op. ExitSleep mirrors it with weight 0.
		/// </summary>
		public void EnterSleep ()
		{
				int sleepIndex = -1;
				switch (CurrentPlayerType) {
				case PlayerType.Tyrannosaurus:
						sleepIndex = 7;
						break;
				}
				if (sleepIndex >= 0 && BlendShapes.GetBlendShapeWeight (sleepIndex) != 100) {
						BlendShapes.SetBlendShapeWeight (sleepIndex, 100);
				}
		}

		public void ExitSleep ()
		{
				int sleepIndex = -1;
				switch (CurrentPlayerType) {
				case PlayerType.Tyrannosaurus:
						sleepIndex = 7;
						break;
				}
				if (sleepIndex >= 0 && BlendShapes.GetBlendShapeWeight (sleepIndex) != 0) {
						BlendShapes.SetBlendShapeWeight (sleepIndex, 0);
				}
				
		}

		#region 点击效果
		/// <summary>
		/// The touch type comes from Update: 1 head, 2 belly, 3 and 4 feet, 5 and 6 turns, 7 flip,
		/// 8 leg or tail. It is ignored during or while entering BigAction and during EnterGame,
		/// and Panda also ignores it in Music1, Music2 and Fight states.
		/// </summary>
		public void ClickPartsAni (int type)
		{
				if (playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("BigAction") || playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("EnterGame") || (playerAni.IsInTransition (0) && playerAni.GetNextAnimatorStateInfo (0).IsTag ("BigAction"))) {
						return;
				}
				if (CurrentPlayerType == PlayerType.Panda) {
						if (playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Music1") || playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Music2") || playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Fight")) {
								return;
						}
				}
				playerAni.SetInteger ("TouchType", type);
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
				ResetPlayerIdlePos ();
				// Types missing from this list skip EnterTouch while a PartsAni state is already
				// playing and rely on the new TouchType alone; listed types always retrigger.
				if (CurrentPlayerType != PlayerType.Cat && CurrentPlayerType != PlayerType.Dog && CurrentPlayerType != PlayerType.ThreeLion && CurrentPlayerType != PlayerType.ThreeGiraffe && CurrentPlayerType != PlayerType.ThreeElephant && CurrentPlayerType != PlayerType.Crocodile && CurrentPlayerType != PlayerType.Fox && CurrentPlayerType != PlayerType.KingKong && CurrentPlayerType != PlayerType.Tyrannosaurus && CurrentPlayerType != PlayerType.Giraffe && CurrentPlayerType != PlayerType.Donkey) {
						if (!playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("PartsAni")) {
								playerAni.SetTrigger ("EnterTouch");
						}
				} else {
						playerAni.SetTrigger ("EnterTouch");
				}	
				// GetCurrentPartsType never returns 7, so a flip always plays its sound, while
				// other touches repeated mid-animation stay silent.
				if (type != GetCurrentPartsType ()) {
						if (type == 7) {
								PlayAudio (TouchActions [TouchActions.Length - 1], true);
						} else {
								PlayAudio (TouchActions [type - 1], true);
						}
				}
				if (ParticleSet != null) {
						ParticleSet (this, 0);
				}
				if (TouchCall != null) {
						TouchCall (this, type);
				}
				ClickHeadJudge (type);
		}

		/// <summary>
		/// Only six types track head taps. Each head tap restarts a 0.5 s delay, and any other
		/// touch cancels it. Taps at 0, 0.3, 0.6, 0.9, 1.2 and 1.5 s count 0 to 5, so the check at
		/// 2.0 s plays the fall.
		/// </summary>
		void ClickHeadJudge (int type)
		{
				if (CurrentPlayerType == PlayerType.Cat || CurrentPlayerType == PlayerType.Dog || CurrentPlayerType == PlayerType.ThreeLion || CurrentPlayerType == PlayerType.ThreeGiraffe || CurrentPlayerType == PlayerType.ThreeElephant || CurrentPlayerType == PlayerType.Crocodile) {
						if (type == 1) {
								if (BeforeTime == 0) {
										ClickHeadNumber = 0;
								} else if (Time.time - BeforeTime <= 2) {
										ClickHeadNumber++;
								} else {
										ClickHeadNumber = 0;
								}
								if (IsInvoking ("ClickHeadDelay")) {
										CancelInvoke ("ClickHeadDelay");
								}
								Invoke ("ClickHeadDelay", 0.5f);	
								BeforeTime = Time.time;
						} else {
								if (IsInvoking ("ClickHeadDelay")) {
										CancelInvoke ("ClickHeadDelay");
								}
						}

				}
		}

		/// <summary>
		/// Needs HeadPos set and a PlayerSoundControl on this GameObject whenever the effect object
		/// is assigned.
		/// </summary>
		private void ClickHeadDelay ()
		{
				// The count is cleared when the fall plays, so the next fall needs a new run of
				// quick head taps.
				if (ClickHeadNumber >= 5 && ClickHeadEffect != null) {
						ClickHeadNumber = 0;
						ClickHeadEffect.transform.position = HeadPos.position + EffectOffset;
						ClickHeadEffect.SetActive (true);
						playerAni.SetTrigger ("HeadFall");
						repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
						GetComponent<PlayerSoundControl> ().HeadStarSound ();
				}
		}

		/// <summary>
		/// False while any clip plays on AudioSet; true only in Idle- or Talk-tagged states.
		/// </summary>
		public bool IsCanSpeak ()
		{
				if (AudioSet.isPlaying) {
						return false;
				}
				if (playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Idle") || playerAni.GetCurrentAnimatorStateInfo (0).IsTag ("Talk")) {
						return true;
				}
				return false;
		}

		/// <summary>
		/// Shares ListenCall with SetListenState: speaking raises 2 and 3, listening raises 0 and
		/// 1.
		/// </summary>
		public void SetSpeakState (bool IsTalk)
		{
				playerAni.SetBool ("Speak", IsTalk);
				if (IsTalk && ParticleSet != null) {
						ParticleSet (this, 0);
				}
				if (ListenCall != null) {
						if (IsTalk) {
								ListenCall (this, 2);
						} else {
								ListenCall (this, 3);
						}
				}
		}

		public void SetListenState (bool IsListen)
		{
				playerAni.SetBool ("Listen", IsListen);
				if (IsListen && ParticleSet != null) {
						ParticleSet (this, 0);
				}
				if (ListenCall != null) {
						if (IsListen) {
								ListenCall (this, 0);
						} else {
								ListenCall (this, 1);
						}
				}
		}

		/// <summary>
		/// OneShot layers the clip without replacing AudioSet.clip. With Repeat false, the same
		/// clip already playing is left running instead of restarting.
		/// </summary>
		public void PlayAudio (AudioClip clip, bool Repeat = true, bool OneShot = false)
		{
				if (clip == null) {
						return;
				}
				if (OneShot) {
						AudioSet.PlayOneShot (clip);
				} else {
						if (!Repeat && AudioSet.isPlaying && AudioSet.clip == clip) {
								return;
						}
						AudioSet.clip = clip;
						AudioSet.Play ();
				}
		}


		/// <summary>
		/// Maps Animator state names to action numbers and returns 0 for any other state. A new
		/// action state variant must be listed here, or repeating that action counts as a new one.
		/// </summary>
		private int GetCurrentAniType ()
		{
				if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action1") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action1_1") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action1_2")) {
						return 1;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action2") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action2_1") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action2_2")) {
						return 2;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action3") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action3_1") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action3_2")) {
						return 3;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action4") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action4_1") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action4_2") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action4_3") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action4_4") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action4_5")) {
						return 4;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action5") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action5_1") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action5_2") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action5_3") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action5_4") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action5_5") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action5_6")) {
						return 5;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action6") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action6_2") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action6_3") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action6_4")) {
						return 6;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action7")) {
						return 7;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action21") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action21_1") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action21_2")) {
						return 21;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("action20")) {
						return 20;
				} else {
						return 0;
				}
		}

		/// <summary>
		/// Has no mapping for flip (7), and leg or tail touches share 8.
		/// </summary>
		private int GetCurrentPartsType ()
		{
				if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("touchHead") || playerAni.GetCurrentAnimatorStateInfo (0).IsName ("touchHead_1")) {
						return 1;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("touchBelly")) {
						return 2;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("touchFeet1")) {
						return 3;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("touchFeet2")) {
						return 4;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("turnLeft")) {
						return 5;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("turnRight")) {
						return 6;
				} else if (playerAni.GetCurrentAnimatorStateInfo (0).IsName ("touchLeg")) {
						return 8;
				}
				return 0;
		}

		#endregion
		/// <summary>
		/// Listeners read the int as a code. MoveComplete carries -1, action numbers and 33, and
		/// ParticleSet mostly carries 0.
		/// </summary>
		public delegate void EventHandler (object sender, int e);

		public event EventHandler MoveComplete;
		public event EventHandler MovePrologue;
		public event EventHandler ParticleSet;
		public event EventHandler TouchCall;
		public event EventHandler ListenCall;

		public RepeatStateMachine repeatSet;


		/// <summary>
		/// Starts the other action.
		/// </summary>
		/// <param name="number">Number.</param>
		public void StartOtherAction (int number)
		{
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
				if (MoveComplete != null) {
						MoveComplete (this, number);
				}
				// Unlike the other callers, this passes the number to ParticleSet rather than 0.
				if (ParticleSet != null) {
						ParticleSet (this, number);
				}
		}

		/// <summary>
		/// Stop is set after StartOtherAction, which sets PlayAction, so the state machine stays
		/// stopped during the drag.
		/// </summary>
		public void StartDrag ()
		{
				isMove = true;
				isCanClick = false;
				StartOtherAction (20);
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;
		}

		/// <summary>
		/// Clearing isCanClick keeps the release that ends the drag from being read as a tap or
		/// swipe.
		/// </summary>
		public void EndDrag ()
		{
				isMove = false;
				isCanClick = false;
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
				StartOtherAction (20);
		}
}
