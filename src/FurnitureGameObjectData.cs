/// <summary>
/// A picker entry that puts an object on the character; furniture_gameobj is its prefab's Resources
/// path.
/// </summary>
public class FurnitureGameObjectData : FurnitureData
{
    public string furniture_gameobj;
}
