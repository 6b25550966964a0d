/*
 * Serializable per-source settings: trim, padding, and optional pivot and border overrides, with
 * the pivot centred by default; each entry starts as JustCreated and dirty.
 */
using System;
using UnityEngine;

[Serializable]
public class SpSource {

	public string Identifier;

	public bool Trim;

	public int PadSize;

	public SpPadStyle PadStyle;

	public bool UseCustomPivot;

	public Vector2 CustomPivot = new Vector2(0.5f, 0.5f);

	public bool UseCustomBorder;

	public Vector4 CustomBorder;

	public SpFlag Flag = SpFlag.JustCreated;
	
	public bool Dirty = true;

}
