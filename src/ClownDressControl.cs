/*
 * Restores a saved clown outfit each time the object is enabled. Five PlayerPrefs keys each hold a
 * Resources path, and each key falls back to its own default. Hair and tie are prefabs that are
 * cloned under anchor transforms. Face, skin and feet are materials placed into slots 0, 1 and 3
 * of one body renderer. Each slot caches the last path it applied, so an unchanged path on a later
 * enable leaves that slot alone.
 */
using UnityEngine;

public class ClownDressControl : MonoBehaviour {

	public Transform HairPoint;
	public Transform TiePoint;
	public SkinnedMeshRenderer BodyRender;

	/// <summary>
	/// The caches start empty, so the first enable applies any non-empty saved path. For hair and
	/// tie, an empty saved path equals the cache and does nothing.
	/// </summary>
	string HairName = string.Empty;
	string FaceName = string.Empty;
	string TieName = string.Empty;
	string SkinName = string.Empty;
	string FeetName = string.Empty;

	void OnEnable () {
		string hairName = PlayerPrefs.GetString ("PlayerHair", "Hair/Hair_1");
		string faceName = PlayerPrefs.GetString ("PlayerFace", "Face/Face_1");
		string tieName = PlayerPrefs.GetString ("PlayerTie", "Neck/Tie_1"); 
		string skinName = PlayerPrefs.GetString ("PlayerSkin", "Skin/Body_1"); 
		string feetname = PlayerPrefs.GetString ("PlayerFeet", "Feet/Feet_1"); 
		
		InitHair (hairName);
		InitFace (faceName);
		InitTie (tieName);
		InitBody (skinName);
		InitFeet (feetname);
	}
	
	void InitHair (string HairNameTemp)
	{
		// Children are destroyed before the empty check, so an empty saved name clears the hair,
		// and the cache follows what is worn.
		if (HairNameTemp.CompareTo (HairName) != 0) 
		{
			NGUITools.DestroyChildren(HairPoint);
			HairName = HairNameTemp;
			if(!string.IsNullOrEmpty(HairNameTemp))
			{
				GameObject handle = Instantiate(Resources.Load(HairNameTemp,typeof(GameObject))) as GameObject;
				// The clone is activated whatever the prefab's stored active state is.
				handle.SetActive(true);
				// Parenting first and then zeroing the local position, rotation and unit scale
				// makes the item sit exactly on the anchor.
				handle.transform.parent = HairPoint;
				handle.transform.localPosition = Vector3.zero;
				handle.transform.localScale = Vector3.one;
				handle.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}		
		}
	}
	
	void InitFace(string FaceNameTemp)
	{
		// Only the material slots need the renderer, so hair and tie are still applied when it is
		// unassigned.
		if(BodyRender == null)
			return;
		if (FaceNameTemp.CompareTo (FaceName) != 0) 
		{
			// Unlike hair and tie, an empty path here leaves both the current material and the
			// cache untouched.
			if(!string.IsNullOrEmpty(FaceNameTemp))
			{
				FaceName = FaceNameTemp;
				// Renderer.materials returns a copy of the array, so the edited array must be
				// assigned back to take effect.
				Material[] face = BodyRender.materials;
				face[0] = Resources.Load(FaceNameTemp,typeof(Material)) as Material;
				BodyRender.materials = face;
			}			
		}
	}
	
	void InitTie(string TieNameTemp)
	{
		if (TieNameTemp.CompareTo (TieName) != 0) 
		{
			NGUITools.DestroyChildren(TiePoint);
			TieName = TieNameTemp;
			if(!string.IsNullOrEmpty(TieNameTemp))
			{
				GameObject handle = Instantiate(Resources.Load(TieNameTemp,typeof(GameObject))) as GameObject;
				handle.SetActive(true);
				handle.transform.parent = TiePoint;
				handle.transform.localPosition = Vector3.zero;
				handle.transform.localScale = Vector3.one;
				handle.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}		
		}
	}
	
	void InitBody(string SkinNameTemp)
	{
		if(BodyRender == null)
			return;
		if (SkinNameTemp.CompareTo (SkinName) != 0) 
		{
			if(!string.IsNullOrEmpty(SkinNameTemp))
			{
				SkinName = SkinNameTemp;
				Material[] body = BodyRender.materials;
				body[1] = Resources.Load(SkinNameTemp,typeof(Material)) as Material;
				BodyRender.materials = body;
			}			
		}
	}
	
	void InitFeet(string FeetNameTemp)
	{
		if(BodyRender == null)
			return;
		if (FeetNameTemp.CompareTo (FeetName) != 0) 
		{
			if(!string.IsNullOrEmpty(FeetNameTemp))
			{
				FeetName = FeetNameTemp;
				Material[] feet = BodyRender.materials;
				// Slot 3 is feet and slot 2 is never touched, so the renderer needs at least four
				// material slots.
				feet[3] = Resources.Load(FeetNameTemp,typeof(Material)) as Material;
				BodyRender.materials = feet;
			}			
		}
	}
}
