// Stand-in for Unity's engine (UnityEngine), not the real library: the animator keeps its parameters
// and its state; the controllers are not here, so the state changes only by Play or by the host (a
// test may set the state's name, tag and time). Legacy Animation plays its clips by time. IK does nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
	public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }
	public enum HumanBodyBones { Hips = 0, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
		LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand }

	public struct MatchTargetWeightMask
	{
		public Vector3 positionXYZWeight;
		public float rotationWeight;
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { this.positionXYZWeight = positionXYZWeight; this.rotationWeight = rotationWeight; }
	}

	public struct AnimatorStateInfo
	{
		public string name, tag;
		public float normalizedTime, length, speed;
		public bool IsName(string n) { return name == n || name != null && name.EndsWith("." + n); }
		public bool IsTag(string t) { return tag == t; }
	}


	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>Not Unity's: the triggers fired, in order, for the host to read.</summary>
		[NonSerialized] public readonly List<string> firedTriggers = new List<string>();
		/// <summary>Not Unity's: the current and next state, which the host may set in place of the controller.</summary>
		[NonSerialized] public AnimatorStateInfo currentState = new AnimatorStateInfo { name = "", tag = "", length = 1f, speed = 1f };
		[NonSerialized] public AnimatorStateInfo nextState;
		[NonSerialized] public bool inTransition;
		public float speed = 1f;
		public Vector3 bodyPosition { get; set; }


		/// <summary>
		/// The trigger stays set until ResetTrigger, as no controller consumes it the way Unity's
		/// does.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; firedTriggers.Add(name); }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		/// <summary>
		/// The value is set at once; Unity eases toward it over dampTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }

		/// <summary>
		/// The layer is ignored and the state changes at once, not on the next update as in Unity.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			currentState.name = stateName;
			currentState.normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return currentState; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return nextState; }
		public bool IsInTransition(int layerIndex) { return inTransition; }

		/// <summary>
		/// Finds only a direct child named after the bone, such as "Head", not the avatar's mapped
		/// bone as Unity does.
		/// </summary>
		public Transform GetBoneTransform(HumanBodyBones bone) { return transform.Find(bone.ToString()); }
		/// <summary>
		/// IK calls and MatchTarget do nothing here, unlike Unity, which poses the humanoid.
		/// </summary>
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { return transform.position; }
		public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime = 1f) { }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1f;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime { get { return length == 0 ? 0f : time / length; } set { time = value * length; } }
		public bool enabled;
	}

	/// <summary>Legacy animation: Play runs the clip by time until its length (WrapMode.Loop repeats).</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState playing;

		public AnimationState this[string name] { get { return State(name, clip != null && clip.name == name ? clip : null); } }
		AnimationState State(string name, AnimationClip c)
		{
			// An unknown name gets a new state with a blank one-second clip, so Play returns true
			// where Unity returns false.
			if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name, clip = c ?? new AnimationClip { name = name } };
			return s;
		}
		public bool isPlaying { get { return playing != null; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			var s = State(animation, clip != null && clip.name == animation ? clip : null);
			s.time = 0f; s.enabled = true; playing = s;
			return true;
		}
		public void Stop() { if (playing != null) { playing.enabled = false; playing.time = 0f; } playing = null; }
		void Awake() { if (playAutomatically && clip != null) Play(); }

		internal override void EngineUpdate()
		{
			if (playing == null) return;
			playing.time += Time.deltaTime * playing.speed;
			var mode = playing.clip.wrapMode != WrapMode.Default ? playing.clip.wrapMode : wrapMode;
			if (playing.time >= playing.length && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever)
			{
				playing.enabled = false; playing.time = 0f; playing = null;
			}
		}
	}
}
