/// <summary>
/// Levels Simple, Middle and Hard; Undefined is value 0, the default.
/// </summary>
public enum GameComplicacy
{
    Undefined,
    Simple,
    Middle,
    Hard
}
