/*
 * Describes one purchasable full clown outfit for editing in the Inspector. It holds a price and a
 * save key for the whole set, plus a save name and a Resources path for each of the five slots.
 */
using UnityEngine;

[System.Serializable]
public class ClownDressItems {
	public int Price = 0;
	public string ItemName;
	public string ItemSaveName;
	[Header ("Hair")]
	public string HairSaveName;
	public string HairPath;
	[Header ("Face")]
	public string FaceSaveName;
	public string FacePath;
	[Header ("Tie")]
	public string TieSaveName;
	public string TiePath;
	[Header ("Body")]
	public string BodySaveName;
	public string BodyPath;
	[Header ("Feet")]
	public string FeetSaveName;
	public string FeetPath;
}
