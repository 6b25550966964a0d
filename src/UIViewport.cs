using UnityEngine;

/// <summary>
/// Attaching this script to a camera allows you to easily control where it's viewport gets placed on the screen.
/// In combination with anchoring different UI widgets you can easily create interesting static HUDs.
/// For widgets placed within the viewport to be visible, [url=http://www.tasharen.com/forum/index.php?topic=5602.0]you must make sure that your UI camera's depth is beneath this one[/url] by using the Depth property of the UI Root you are using (set it to 1).
/// In order to see objects in the viewport, make sure the background of the caemra is transparent. In fact, if the camera is on top, you can set the bottom camera's render clear flags to 'nothing' and the camera configuration to "dont't care" in the standalone and web projet settings.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// The camera renders only while the top-left anchor is active.
			if(topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// Screen points are turned into 0..1 viewport fractions, with y measured from the
				// bottom. On a 1000x500 screen, tl (100,400) and br (300,100) give the rect (0.1,
				// 0.2, 0.2, 0.6).
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				// Size scales with the rect's height, so a rect 0.6 of the screen high with
				// fullSize 1 gives 0.6.
				float szy = fullSize * rect.height;
				
				// Values are assigned only when they change.
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != szy) mCam.orthographicSize = szy;
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}

}
