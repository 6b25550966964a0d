/*
 * Before each render of this object, asks the MirrorCameraScript under the same parent to render
 * the mirror. That script is looked up once, in Start.
 */
using UnityEngine;

public class MirrorReflectionScript : MonoBehaviour {

	MirrorCameraScript childScript;
	// Use this for initialization
	void Start () {
		childScript = gameObject.transform.parent.gameObject.GetComponentInChildren<MirrorCameraScript>();
		if(childScript == null){
			Debug.LogError ("Child script (MirrorCameraScript) should be in sibling object");
		}
	}
	
	void OnWillRenderObject()
	{
		childScript.RenderMirror ();
	}
}
