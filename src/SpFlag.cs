/// <summary>
/// The state of a sprite source in its atlas.
/// </summary>
public enum SpFlag
{
    JustCreated
}
