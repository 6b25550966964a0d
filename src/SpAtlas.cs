/*
 * A ScriptableObject asset that holds one atlas's settings: its size, square and update flags,
 * default trim and padding, its source entries, and a texture with a sprite list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpAtlas : ScriptableObject{

	public bool Dirty = true;
	
	public bool AutoUpdate;

	public bool ForceSquare;

	public string Identifier;


	public int Width;

	public int Height;

	public bool DefaultTrim = true;

	public int DefaultPadSize = 1;

	public SpPadStyle DefaultPadStyle;

	public List<SpSource> Sources = new List<SpSource>();

	public Texture2D Texture;

	public List<Sprite> Sprites = new List<Sprite>();


}
