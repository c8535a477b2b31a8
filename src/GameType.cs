/// <summary>
/// Kinds Simple, Short and TheeVSThree; Undefined is value 0, the default.
/// </summary>
public enum GameType
{
    Undefined,
    Simple,
    Short,
    TheeVSThree
}
