/// <summary>
/// A car or other vehicle: it takes a hit as a prop does.
/// </summary>
public class Vehicle : Props
{
}
