/// <summary>
/// A building or other destructible: it takes a hit as a prop does.
/// </summary>
public class Destructible : Props
{
}
