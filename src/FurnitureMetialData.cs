/// <summary>
/// A picker entry that swaps a material; furniture_material is its Resources path.
/// </summary>
public class FurnitureMetialData : FurnitureData
{
    public string furniture_material;
}
