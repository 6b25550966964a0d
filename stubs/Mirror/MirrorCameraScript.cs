// Stand-in for the mirror asset's reflection camera (MirrorCameraScript), not the real asset:
// rendering is not rebuilt, so it only counts the renders asked of it.
using UnityEngine;

public class MirrorCameraScript : MonoBehaviour
{
	public int renders { get; private set; }
	public void RenderMirror() { renders++; }
}
