/// <summary>
/// The stages of a breakout round.
/// </summary>
public enum GameState
{
    NotStarted,
    Playing,
    Completed,
    Failed
}
