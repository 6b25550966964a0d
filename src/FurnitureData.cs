using UnityEngine;

/// <summary>
/// One entry of a part picker. Its state is kept under its save name: save name + "IsBuy" and save
/// name + "IsSelect" (1 when set), and the worn part's Resources path under the Player key of its
/// part type, which ClownDressControl reads back.
/// </summary>
public class FurnitureData : ScriptableObject
{
    public string furniture_name;
    public string furniture_save_name;
    public int furniture_price;
    /// <summary>
    /// 0 means no level is needed. An entry that needs a level is locked until it has been bought.
    /// </summary>
    public int furniture_unlocklevel;
    public bool furniture_is_select
    {
        get { return GetFurnitureIsSelect(); }
    }

    private ReplacFurnitureReaction.FurnitureType furniture_type;

    public void Init(ReplacFurnitureReaction.FurnitureType type)
    {
        furniture_type = type;
    }

    public string GetFurnitureName()
    {
        return furniture_name;
    }

    public bool GetFurnitureIsUnlock()
    {
        return furniture_unlocklevel <= 0 || GetFurnitureIsBuy();
    }

    /// <summary>
    /// A free entry is owned from the start.
    /// </summary>
    public bool GetFurnitureIsBuy()
    {
        return furniture_price == 0 || PlayerPrefs.GetInt(furniture_save_name + "IsBuy", 0) == 1;
    }

    public bool GetFurnitureIsSelect()
    {
        return PlayerPrefs.GetInt(furniture_save_name + "IsSelect", 0) == 1;
    }

    public void SetFurnitureIsBuy()
    {
        PlayerPrefs.SetInt(furniture_save_name + "IsBuy", 1);
    }

    public void SetFurnitureIsSelect(bool isSelect)
    {
        PlayerPrefs.SetInt(furniture_save_name + "IsSelect", isSelect ? 1 : 0);
    }

    /// <summary>
    /// Saves the path of the part now worn, under the key of this entry's part type.
    /// </summary>
    public void SetFurnitureState(string path)
    {
        string key = "PlayerHair";
        switch (furniture_type)
        {
            case ReplacFurnitureReaction.FurnitureType.Face:
                key = "PlayerFace";
                break;
            case ReplacFurnitureReaction.FurnitureType.Tie:
                key = "PlayerTie";
                break;
            case ReplacFurnitureReaction.FurnitureType.Skin:
                key = "PlayerSkin";
                break;
            case ReplacFurnitureReaction.FurnitureType.Foot:
                key = "PlayerFeet";
                break;
        }
        PlayerPrefs.SetString(key, path);
    }
}
