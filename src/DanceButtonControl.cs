/*
 * Maps the on-screen dance buttons to the progress tracker and to sound playback. Each direction
 * or beat press sends its input to DanceProgressControl and plays a clip through DanceControl.
 * While the how-to-play tutorial is shown, most presses are blocked or advance a tutorial step
 * instead. The camera button flips a local flag, swaps its icon and passes the new state on.
 */
using UnityEngine;

public class DanceButtonControl : MonoBehaviour
{
    public DanceProgressControl _danceprogresscontrol;
    public DanceHowToPlay _dancehowtoplay;
    public DanceControl _dancecontrol;
    public AudioClip _clipup;
    public AudioClip _clipdown;
    public AudioClip _clipleft;
    public AudioClip _clipright;
    public AudioClip _beat;
    public UIButton _buttoncamera;
    /// <summary>
    /// Starts true, so the first ButtonCamera press switches it to false and shows the "Camera_2"
    /// icon.
    /// </summary>
    private bool is_camera = true;
    // Use this for initialization
    void Start()
    {
    }

    public void ButtonUp()
    {
        // During the tutorial Up is the only direction still accepted. At step 2 it also completes
        // that step before the input goes through.
        if (_dancehowtoplay.GetIsShowHowToPlay())
        {
            if (_dancehowtoplay.GetIsStep2())
            {
                _dancehowtoplay.FinishedStep(2);
            }
        }
		
		_danceprogresscontrol.SetCurrentArrow (DanceProgressControl.ArrowOrientation.UP);
        _dancecontrol.PlaySound(_clipup);
    }

    public void ButtonDown()
    {
        if (_dancehowtoplay.GetIsShowHowToPlay())
        {
            return;
        }
		_danceprogresscontrol.SetCurrentArrow (DanceProgressControl.ArrowOrientation.Down);
        _dancecontrol.PlaySound(_clipdown);
    }

    public void ButtonLeft()
    {
        if (_dancehowtoplay.GetIsShowHowToPlay())
        {
            return;
        }
		_danceprogresscontrol.SetCurrentArrow (DanceProgressControl.ArrowOrientation.Left);
        _dancecontrol.PlaySound(_clipleft);
    }

    public void ButtonRight()
    {
        if (_dancehowtoplay.GetIsShowHowToPlay())
        {
            return;
        }
		_danceprogresscontrol.SetCurrentArrow (DanceProgressControl.ArrowOrientation.Right);
        _dancecontrol.PlaySound(_clipright);
    }

    public void ButtonBeat()
    {
        // At tutorial step 2 the beat is ignored. At step 3 it finishes that step and still counts
        // as a beat.
        if (_dancehowtoplay.GetIsShowHowToPlay())
        {
            if (_dancehowtoplay.GetIsStep2())
            {
                return;
            }else if (_dancehowtoplay.GetIsStep3())
            {
                _dancehowtoplay.FinishedStep(3);
            }
        }
        _danceprogresscontrol.Beat();
        _dancecontrol.PlaySound(_beat);
    }

    public void ButtonCamera()
    {
        if (is_camera)
        {
            is_camera = false;
        }
        else
        {
            is_camera = true;
        }
        ChangeCameraState();
    }

    private void ChangeCameraState()
    {
        if (is_camera)
        {
            _buttoncamera.normalSprite = "Camera_1";
        }
        else
        {
            _buttoncamera.normalSprite = "Camera_2";
        }
        _danceprogresscontrol.SetDanceCamera(is_camera);
    }

    public void EndDance()
    {
        _dancecontrol.SetDanceEnd();
    }
}
