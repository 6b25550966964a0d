/*
 * A Reaction that holds the options for one outfit slot and applies one of them to the objects in
 * replacefurnitureparent. SpecificInit initialises each FurnitureData with the slot, finds
 * UIFurnitureInfo and reapplies the saved choice. ImmediateReaction opens that panel on this
 * reaction. The panel previews entries with ShowCurrentTagObj and commits them with
 * SelectCurrentTag. Material entries swap the material at RenderIndex; gameobject entries replace
 * the first parent's children with a prefab loaded from Resources.
 */
using UnityEngine;

public class ReplacFurnitureReaction : Reaction
{
    /// <summary>
    /// The slot decides how ShowCurrentTagObj applies material entries and is passed to every entry
    /// in SpecificInit.
    /// </summary>
    public enum FurnitureType
    {
        Hair = 0,
        Face = 1,
        Tie = 2,
        Skin = 3,
        Foot = 4,
    }
    private UIFurnitureInfo uifurnitureinfo;
    public GameObject[] replacefurnitureparent;
	public int RenderIndex; // material index 
    [HideInInspector]
    public FurnitureData[] furnituredatas = new FurnitureData[0];
    public FurnitureType currentFurnitureType;

    /// <summary>
    /// When set, UIFurnitureInfo browses only the first Length / 2 entries, rounded down.
    /// </summary>
    public bool is_outdoor;

    public string AddHat = string.Empty;
    public string AddGlasses = string.Empty;
    
	#region implemented abstract members of Reaction 
	protected override void SpecificInit ()
	{
        if (currentFurnitureType == FurnitureType.Hair && replacefurnitureparent[0] == null)
        {
        }

        // Without a UIFurnitureInfo in the scene, reacting opens nothing.
        uifurnitureinfo = FindObjectOfType<UIFurnitureInfo>();
        for (int i = 0; i < furnituredatas.Length; i++)
        {
            furnituredatas[i].Init(currentFurnitureType);
        }
        ShowSelecttagObj();
	}

    protected override void ImmediateReaction()
    {
        if (uifurnitureinfo != null)
        {
            uifurnitureinfo.ShowFurnitureInfo(this);
        }
    }

	#endregion
    
    /// <summary>
    /// Applies every entry flagged as selected, in order, so with several flagged the last one
    /// wins. With none flagged nothing changes. UIFurnitureInfo calls this to revert an uncommitted
    /// preview.
    /// </summary>
    public void ShowSelecttagObj()
    {
        for (int i = 0; i < furnituredatas.Length; i++)
        {
            if (furnituredatas[i].furniture_is_select)
            {
                ShowCurrentTagObj(i);
            }
        }
    }
        
    /// <summary>
    /// Shows an entry without saving it. Material entries act only for Skin, Face and Foot; for
    /// Hair and Tie a material entry changes nothing.
    /// </summary>
    public void ShowCurrentTagObj(int _current_tag)
    {
        if (furnituredatas[_current_tag] as FurnitureMetialData)
        {
            FurnitureMetialData temp = furnituredatas[_current_tag] as FurnitureMetialData;
            if (temp != null)
            {
                foreach (GameObject _parent in replacefurnitureparent)
                {
                    if (currentFurnitureType == FurnitureType.Skin)
                    {
                        // Every parent needs a SkinnedMeshRenderer here; the array is assigned
                        // back because Unity's materials getter returns a copy.
                        SkinnedMeshRenderer _skinnedMeshRenderer = _parent.GetComponent<SkinnedMeshRenderer>();
                        Material[] _materials = _skinnedMeshRenderer.materials;
                        _materials[RenderIndex] = Resources.Load(temp.furniture_material, typeof(Material)) as Material;
                        _skinnedMeshRenderer.materials = _materials;
                    }
                    else if(currentFurnitureType==FurnitureType.Face||currentFurnitureType==FurnitureType.Foot)
                    {
                        // Face and Foot write into each parent's skinned renderer in turn.
                        SkinnedMeshRenderer _skinnedMeshRenderer = _parent.GetComponent<SkinnedMeshRenderer>();
                        // Plain-mesh fallback: the material goes onto the first parent and, if
                        // present, the second, whichever parent the loop is on.
                        if (_skinnedMeshRenderer == null)
                        {
                            MeshRenderer _meshRenderer = replacefurnitureparent[0].GetComponent<MeshRenderer>();
                            Material _material = Resources.Load(temp.furniture_material, typeof(Material)) as Material;
                            _meshRenderer.material = _material;
                            if (replacefurnitureparent.Length > 1)
                            {
                                MeshRenderer _meshRenderer2 = replacefurnitureparent[1].GetComponent<MeshRenderer>();
                                _meshRenderer2.material = _material;
                            }
                        }
                        else
                        {
                            Material[] _materials = _skinnedMeshRenderer.materials;
                            _materials[RenderIndex] = Resources.Load(temp.furniture_material, typeof(Material)) as Material;
                            _skinnedMeshRenderer.materials = _materials;
                        }
                    }
                }
            }
        }
        else if (furnituredatas[_current_tag] as FurnitureGameObjectData)
        {
            FurnitureGameObjectData dataObj = furnituredatas[_current_tag] as FurnitureGameObjectData;

             if (dataObj != null)
            {
                // GetComponentsInChildren returns the parent's own Transform first, so skipping
                // index 0 keeps the parent and destroys its active descendants. Destroy is
                // deferred, so the instance added below survives.
                Transform[] transforms = replacefurnitureparent[0].GetComponentsInChildren<Transform>(); 
                int index = 0;
                foreach (Transform t in transforms)
                {
                    if (index >= 1){
                        Destroy (t.gameObject);
                    }
                    index++;
                }

                // The prefab path comes from the entry; the instance sits at the parent's origin
                // with unit scale and no rotation.
                GameObject goInstance = Instantiate(Resources.Load(dataObj.furniture_gameobj,typeof(GameObject))) as GameObject;
                goInstance.SetActive(true);
                goInstance.transform.parent = replacefurnitureparent[0].transform;
                goInstance.transform.localPosition = Vector3.zero;
                goInstance.transform.localScale = Vector3.one;
                goInstance.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }

        }
    }
    /// <summary>
    /// The chosen index records its resource path through SetFurnitureState and is flagged
    /// selected, and all others are unflagged, leaving at most one selected.
    /// </summary>
    public void SelectCurrentTag(int _current_tag)
    {
        for (int i = 0; i < furnituredatas.Length; i++)
        {
            if (i == _current_tag)
            {
                FurnitureGameObjectData dataObj = furnituredatas[i] as FurnitureGameObjectData;
                if (dataObj != null)
                {
                    furnituredatas[i].SetFurnitureState(dataObj.furniture_gameobj);
                }
                else
                {
                FurnitureMetialData datamaterial = furnituredatas[i] as FurnitureMetialData;
                if (datamaterial != null)
                    {
                        furnituredatas[i].SetFurnitureState(datamaterial.furniture_material);
                    }
                }
                furnituredatas[i].SetFurnitureIsSelect(true);
            }
            else
            {
                furnituredatas[i].SetFurnitureIsSelect(false);
            }
        }

    }
    /// <summary>
    /// Only Skin maps to a name; every other slot returns an empty string.
    /// </summary>
    public string GetFurnitureTypeName()
    {
        string _furniture_name = string.Empty;
        switch (currentFurnitureType)
        {
            case FurnitureType.Hair:


                break;
            case FurnitureType.Face:

                break;
            case FurnitureType.Tie:

                break;
            case FurnitureType.Skin:
                _furniture_name = "Dress_Skin";
                break;
            case FurnitureType.Foot:
             
                break;
        }
        return _furniture_name;
    }

    public string GetFurnitureSceneName()
    {
        return string.Empty;
    }
}
