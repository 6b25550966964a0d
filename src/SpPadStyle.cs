/// <summary>
/// How a sprite source is padded in its atlas.
/// </summary>
public enum SpPadStyle
{
}
