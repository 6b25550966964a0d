/*
 * Drives the main camera through the dance phases by switching between an Animator and a
 * CameraSwitcher component. Outside the Dance phase the switcher is disabled and the camera is
 * returned to the local pose captured in Awake. Ready also enables the Animator and fires its
 * "CameraReady" trigger after a 1.5-second delay. Dance turns the Animator off and hands control
 * to the switcher, and ChangeCameraDanceState lets the UI toggle the switcher directly.
 */
using System.Collections;
using UnityEngine;

public class DanceCameraControl : MonoBehaviour
{
    public GameObject _maincamera;
    public GameObject _dancegirl;
    private Vector3 _camera_begin_position = Vector3.zero;
    private Vector3 _camera_begin_angles = Vector3.zero;

    // Use this for initialization
    void Awake()
    {
        // Captured before any state change, so every reset returns the camera to its starting pose
        // in the scene.
        _camera_begin_position = _maincamera.transform.localPosition;
        _camera_begin_angles = _maincamera.transform.localEulerAngles;
    }

    // Use this for initialization
    void Start()
    {
    }
	
	public void SetGirlDanceCamera(DanceControl.DanceState state)
    {
        // States not listed in the switch leave the camera untouched.
        switch (state)
        {
            case DanceControl.DanceState.DanceBegin:
                PlayBegin();
                break;
            case DanceControl.DanceState.DanceReady:
                PlayReady();
                break;
            case DanceControl.DanceState.Dance:
                PlayDance();
                break;
            case DanceControl.DanceState.DanceEndReady:
                PlayEndReady();
                break;
            case DanceControl.DanceState.DanceEnd:
                PlayEnd();
                break;
        }
    }

    private void PlayBegin()
    {
        SetCameraSwitchEnabled(false);
    }

    private void PlayReady()
    {
        _maincamera.GetComponent<Animator>().enabled = true;
        SetCameraSwitchEnabled(false);

        StartCoroutine(WaitReady());
    }

    private IEnumerator WaitReady()
    {
        yield return new WaitForSeconds(1.5f);

        _maincamera.GetComponent<Animator>().SetTrigger("CameraReady");
    }

    private void PlayDance()
    {
        _maincamera.GetComponent<Animator>().enabled = false;
        SetCameraSwitchEnabled(true);

    }

    private void SetCameraSwitchEnabled(bool var)
    {
        // Only disabling restores the saved pose; enabling leaves the camera where it is for the
        // switcher to take over.
        if (!var)
        {
            // The saved values are local, and they are written back as local position and rotation.
            _maincamera.transform.GetComponent<CameraSwitcher>().transform.localPosition = _camera_begin_position;
            _maincamera.transform.GetComponent<CameraSwitcher>().transform.localEulerAngles = _camera_begin_angles;
        }
        _maincamera.transform.GetComponent<CameraSwitcher>().enabled = var;
    }

    private void PlayEndReady()
    {
        SetCameraSwitchEnabled(false);
    }

    private void PlayEnd()
    {
        SetCameraSwitchEnabled(false);
    }

    public void ChangeCameraDanceState(bool var)
    {
        SetCameraSwitchEnabled(var);
    }
}
