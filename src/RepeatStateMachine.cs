/*
 * Records from the default microphone and plays back what was said, driven by a state machine that
 * finds each state's behaviour by reflection. Setting currentState runs the old state's exit
 * action, looks up methods named State_EnterState, State_StateUpdate and State_ExitState (cached
 * per state, falling back to DoNothing), then runs the enter action, and Update calls the stored
 * update each frame. Idle keeps a looping recording and moves to Listen when the peak level beats
 * an adaptive threshold, Listen moves to Speak after a stretch of quiet or near the clip's length,
 * and Speak plays the cut segment and returns to Idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class RepeatStateMachine : MonoBehaviour {
    public class State
    {
        /// <summary>
        /// Until currentState is first assigned these stay DoNothing, so Update does nothing.
        /// </summary>
        public Action DoStateUpdate = DoNothing;
        public Action enterState = DoNothing;
        public Action exitState = DoNothing;
        public System.Enum currentState;
    }

    public State state = new State();

    public enum AnimalsStates
    {
        Idle,
        Listen,
        Speak,
        PlayAction,
        Stop,
    }

    #region 麦克风参数
    /// <summary>
    /// Samples per second for each recording; Listen_EnterState treats half of this as half a
    /// second of samples.
    /// </summary>
    public int _Mic_Rec_Freq = 10000;
    public int _Mic_Max_Rec_Sec = 15;
    private int ArrayIndex;
    private float ArrayTime;
    private float _RecLowLimit = 0.04f;
    private float _RecCurrent = 0.04f;
    private float MaxAvgVol = 0.04f;
    /// <summary>
    /// Ring buffer of per-half-second peaks, whose mean becomes _RecCurrent, the trigger level for
    /// Idle and the loudness level for Listen.
    /// </summary>
    private float[] _RecArray = new float[5] { 0.04f, 0.04f, 0.04f, 0.04f, 0.04f };
    private float _Had_Rec_Secs;
    private float _Had_Ply_Secs;
    private float _AvgVol;
    public float _AvgVol_Duration = 1;
    public float _AvgVol_DurationStart = 0.8f;
    #endregion

    public AudioSource AudioSouceSet;
    PlayerAniController PlayerAni;

    // Use this for initialization
    void Start () {
        if (AudioSouceSet == null)
        {
			AudioSouceSet = GetComponent<AudioSource>();
        }
        PlayerAni = FindObjectOfType<PlayerAniController>();
    }
	
	// Update is called once per frame
	void Update () {
        StateUpdate();
	}

    public System.Enum currentState
    {
        get
        { return state.currentState; }

        set
        {
            // Assigning the current state again is ignored, so enter and exit actions never rerun
            // for the same state.
            if (Equals(state.currentState, value))
                return;

            ChangingState();
            state.currentState = value;
            ConfigureCurrentState();
        }
    }

    protected float timeEnteredState;
    [HideInInspector]
    public System.Enum lastState;

    private void ChangingState()
    {
        lastState = state.currentState;
        timeEnteredState = Time.time;  // this could be of use to you
    }

    void ConfigureCurrentState()
    {
        // Runs the exit action resolved for the previous state before the delegates are replaced;
        // on the first change it is DoNothing.
        if (state.exitState != null)
            state.exitState();

        state.DoStateUpdate = ConfigureDelegate<Action>("StateUpdate", DoNothing);
        state.enterState = ConfigureDelegate<Action>("EnterState", DoNothing);
        state.exitState = ConfigureDelegate<Action>("ExitState", DoNothing);

        if (state.enterState != null)
            state.enterState();
    }

    Dictionary<System.Enum, Dictionary<string, Delegate>> _cache =
        new Dictionary<System.Enum, Dictionary<string, Delegate>>();

    T ConfigureDelegate<T>(string methodRoot, T Default) where T : class
    {
        Dictionary<string, Delegate> enumDict;
        // either get the dict for this state or create it if it doesn't exist
        if (!_cache.TryGetValue(state.currentState, out enumDict))
            _cache[state.currentState] = enumDict = new Dictionary<string, Delegate>();

        Delegate methodForState;
        // check dictionary for our method/state, if it's not there create a delegate for it
        if (!enumDict.TryGetValue(methodRoot, out methodForState))
        {
            var methodInfo = GetType().GetMethod(
                state.currentState + "_" + methodRoot,
                BindingFlags.NonPublic | BindingFlags.Instance
                | BindingFlags.Public | BindingFlags.InvokeMethod);
            if (methodInfo != null)
                methodForState = Delegate.CreateDelegate(typeof(T), this, methodInfo);
            else
                methodForState = Default as Delegate;

            enumDict[methodRoot] = methodForState;
        }
        return methodForState as T;
    }      

    void StateUpdate()
    {
        state.DoStateUpdate();
    }

    static void DoNothing() {   }

    private float[] m_dataForCalAvgVol = new float[256];
    int m_rec_start_pos, m_rec_end_pos;

    private float CalAvgVol()
    {
        int getDataForGetAverageVolumeSize = m_dataForCalAvgVol.Length;
        // Reads the 256 samples ending at the current recording position; near the clip start it
        // reads from 0 and counts only the samples before that position.
        int startPosition = Microphone.GetPosition(null) - m_dataForCalAvgVol.Length;
        if (startPosition < 0)
        {
            getDataForGetAverageVolumeSize += startPosition;
            startPosition = 0;
        }
        if (Microphone.devices.Length > 0)
            AudioSouceSet.clip.GetData(m_dataForCalAvgVol, startPosition);

        float averageVolume = 0;
        // Fewer than 101 usable samples give a level of 0; otherwise the level is the largest
        // absolute sample, a peak rather than a mean.
        if (getDataForGetAverageVolumeSize > 100)
        {
            for (int i = 0; i < getDataForGetAverageVolumeSize; i++)
            {
                if (averageVolume < Mathf.Abs(m_dataForCalAvgVol[i]))
                    averageVolume = Mathf.Abs(m_dataForCalAvgVol[i]);
            }
        }
        _AvgVol = averageVolume;

        // Every 0.5 seconds the window's peak, never below _RecLowLimit, is pushed into the ring
        // and the threshold is recomputed; in between, only levels at or above that floor can
        // raise the peak.
        if (ArrayTime >= 0.5f)
        {
            ArrayIndex++;
            if (ArrayIndex >= _RecArray.Length)
                ArrayIndex = 0;
            _RecArray[ArrayIndex] = MaxAvgVol;
            MaxAvgVol = _RecLowLimit;
            ArrayTime = 0;

            SetRecCurrent();
        }
        else
        {
            ArrayTime += Time.deltaTime;
            if (_AvgVol >= _RecLowLimit && _AvgVol > MaxAvgVol)
                MaxAvgVol = _AvgVol;
        }

        return _AvgVol;
    }

    void SetRecCurrent()
    {
        float f = 0;
        for (int i = 0; i < _RecArray.Length; i++)
        {
            f += _RecArray[i];
        }
        // A ring of 0.04, 0.04, 0.04, 0.04, 0.24 gives 0.40 / 5 = 0.08.
        _RecCurrent = f / _RecArray.Length;
    }

    void Idle_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetListenState(false);
            PlayerAni.SetSpeakState(false);
        }


        _AvgVol = 0;
        AudioSouceSet.Stop();
        if (Microphone.IsRecording(null))
            Microphone.End(null);

        try
        {
            DestroyImmediate(AudioSouceSet.clip);
        }
        catch { }

        if (Microphone.devices.Length > 0)
        {
            // A looping recording lets Idle keep sampling indefinitely.
            AudioSouceSet.clip = Microphone.Start(null, true, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
        }
    }

    void Idle_StateUpdate()
    {
        CalAvgVol();
        // Updated every frame before the level check, so Listen_EnterState sees the position of
        // the frame that triggered it.
        m_rec_start_pos = Microphone.GetPosition(null);

        if (_AvgVol > _RecCurrent)
            currentState = AnimalsStates.Listen;
    }

    void Idle_ExitState()
    {
    }
    // -------------------------------------------
    void Listen_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetListenState(true);
        }

        _Had_Rec_Secs = 0;
        _AvgVol = 0;
        _AvgVol_Duration = _AvgVol_DurationStart;
        AudioSouceSet.Stop();
        if (!Microphone.IsRecording(null))
        {
            // With no recording running, a fresh one-shot recording starts from sample 0.
            AudioSouceSet.clip = Microphone.Start(null, false, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);

            m_rec_start_pos = 0;
            m_rec_end_pos = 0;
        }
        else
        {
            m_rec_end_pos = m_rec_start_pos;
            // Keeps the looping recording: the segment starts half a second of samples before the
            // trigger, and that half second is counted as already recorded.
            m_rec_start_pos = Microphone.GetPosition(null) - _Mic_Rec_Freq / 2;
            _Had_Rec_Secs = 0.5f;
        }

        if (m_rec_start_pos < 0)
            m_rec_start_pos = AudioSouceSet.clip.samples + m_rec_start_pos;
    }

    void Listen_StateUpdate()
    {
        if (PlayerAni && !PlayerAni.IsCanSpeak())
        {
            currentState = AnimalsStates.PlayAction;
            return;
        }

        CalAvgVol();
        m_rec_end_pos = Microphone.GetPosition(null);
        _Had_Rec_Secs += Time.deltaTime;
        // Loud frames refill the quiet countdown to _AvgVol_DurationStart, and quiet frames drain
        // it.
        if (_AvgVol >= _RecCurrent)
            _AvgVol_Duration = _AvgVol_DurationStart;
        else
            _AvgVol_Duration -= Time.deltaTime;

        // Moves on after about 0.8 seconds of quiet with the defaults, or 0.6 seconds before the
        // clip's length (14.4 seconds for a 15-second clip).
        if (_AvgVol_Duration <= 0 || _Had_Rec_Secs + 0.6f >= _Mic_Max_Rec_Sec)
            currentState = AnimalsStates.Speak;
    }
    void Listen_ExitState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetListenState(false);
        }
    }
    // -------------------------------------------
    void Speak_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetSpeakState(true);
        }

        _AvgVol = 0;
        _Had_Ply_Secs = 0;
        AudioSouceSet.Stop();
        AudioSouceSet.loop = false;
        AudioSouceSet.mute = false;
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);

            // A negative length means the segment wrapped past the clip end: with 150000 samples,
            // start 147000 and end 12000 give 15000, taken as 3000 from the tail then 12000 from
            // the head and rejoined in order at sample 0.
            int length = m_rec_end_pos - m_rec_start_pos;
            if (length < 0)
                length += AudioSouceSet.clip.samples;
            int postSamples = AudioSouceSet.clip.samples - m_rec_start_pos;
            int postSamplesGet = (length <= postSamples ? length : postSamples);
            int preSamplesGet = length - postSamplesGet;
            float[] sample = new float[length];
            float[] postSample = new float[postSamplesGet];
            AudioSouceSet.clip.GetData(postSample, m_rec_start_pos);
            postSample.CopyTo(sample, 0);
            if (preSamplesGet != 0)
            {
                float[] preSample = new float[preSamplesGet];
                AudioSouceSet.clip.GetData(preSample, 0);
                preSample.CopyTo(sample, postSample.Length);
            }
            AudioSouceSet.clip.SetData(sample, 0);
        }
        // Plays from the clip start; if no recording was running, the clip plays as it stands.
        AudioSouceSet.Play();
    }

    void Speak_StateUpdate()
    {
        AudioSouceSet.GetOutputData(m_dataForCalAvgVol, 0);
        _Had_Ply_Secs = AudioSouceSet.time;
        // Returns to Idle a third of _AvgVol_DurationStart before the recorded time ends, about
        // 0.27 seconds with the defaults.
        if (_Had_Ply_Secs >= _Had_Rec_Secs - _AvgVol_DurationStart / 3f)
            currentState = AnimalsStates.Idle;
    }

    void Speak_ExitState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetSpeakState(false);
        }

        _AvgVol = 0;
    }

    // -------------------------------
    void PlayAction_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetSpeakState(false);
            PlayerAni.SetListenState(false);
        }
        // Only stops playback; the microphone is restarted only when PlayAction_StateUpdate sends
        // the machine back to Idle.
        AudioSouceSet.Stop();
    }
    void PlayAction_StateUpdate()
    {
        if (PlayerAni)
        {
            if (PlayerAni.IsCanSpeak())
                currentState = AnimalsStates.Idle;
        }
    }
    void PlayAction_ExitState()
    {

    }
    // -------------------------------------------

    void Stop_EnterState()
    {
        // Resets like Idle_EnterState but leaves the animation flags alone; with no
        // Stop_StateUpdate, the state holds until currentState is set elsewhere.
        _AvgVol = 0;
        AudioSouceSet.Stop();
        if (Microphone.IsRecording(null))
            Microphone.End(null);

        try
        {
            DestroyImmediate(AudioSouceSet.clip);
        }
        catch { }

        if (Microphone.devices.Length > 0)
        {
            AudioSouceSet.clip = Microphone.Start(null, true, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
        }
    }
}
