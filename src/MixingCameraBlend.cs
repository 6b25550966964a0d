using UnityEngine;

/// <summary>
/// Switches between the scene's cameras: setting CurrentCamera makes that one the live camera and
/// turns the others off. 0 is the walking camera and 1 the swing camera.
/// </summary>
public class MixingCameraBlend : MonoBehaviour
{
    public GameObject[] Cameras;

    private int currentCamera;

    public int CurrentCamera
    {
        get { return currentCamera; }
        set
        {
            currentCamera = value;
            for (int i = 0; i < Cameras.Length; i++)
            {
                Cameras[i].SetActive(i == currentCamera);
            }
        }
    }
}
