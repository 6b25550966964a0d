// Stand-in for NGUI's panel and texture widget, not the real library: they keep their values.
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector2 clipOffset;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
