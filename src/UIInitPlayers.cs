/*
 * Activates the animal chosen by TestIndex or by the saved "CurrentPlayer" index during Awake. In
 * moving scenes, it points the Cinemachine virtual camera at that animal. Otherwise, it enables
 * the button group under the UI root for that animal: 0 is lion, 1 is giraffe, and any other index
 * is elephant.
 */
using UnityEngine;
using Cinemachine;

public class UIInitPlayers : MonoBehaviour {

	public GameObject[] Animlas;
	public bool IsMove;
    public int TestIndex = -1;

	void Awake () {

        int PlayerIndex = 0;
        // A non-negative TestIndex overrides the saved choice.
        if (TestIndex >= 0) {
            PlayerIndex = TestIndex;
        } else {
            PlayerIndex = PlayerPrefs.GetInt ("CurrentPlayer", 0);
        }
		
		Animlas [PlayerIndex].SetActive (true);
		if (IsMove) {
			CinemachineVirtualCamera vmCamera = GameObject.FindObjectOfType<CinemachineVirtualCamera> ();
			vmCamera.Follow = Animlas [PlayerIndex].transform;
			vmCamera.LookAt = Animlas [PlayerIndex].transform;
			CinemachineTransposer transposer = vmCamera.GetCinemachineComponent<CinemachineTransposer> ();
			CinemachineComposer composer = vmCamera.GetCinemachineComponent<CinemachineComposer> ();
			// The camera follows from 1.3 units up and 4 units back, and it aims 0.8 units above
			// the animal's pivot.
			transposer.m_FollowOffset = new Vector3 (0, 1.3f, -4);
			composer.m_TrackedObjectOffset = new Vector3 (0, 0.8f, 0);
		} else {
			GameObject currentCanvas = null;
			GameObject CanvasRoot = GameObject.Find ("UIReplace/UI Root");
			if (PlayerIndex == 0) {
				currentCanvas = CanvasRoot.transform.Find ("Panel_Main/LionButtons").gameObject;
			} else if (PlayerIndex == 1) {
				currentCanvas = CanvasRoot.transform.Find ("Panel_Main/GiraffeButtons").gameObject;
			} else {
				currentCanvas = CanvasRoot.transform.Find ("Panel_Main/EleButtons").gameObject;
			}
			currentCanvas.SetActive (true);
		}
	}
}
