/// <summary>
/// Single or Network rival; Undefined is value 0, the default.
/// </summary>
public enum RivalType
{
    Undefined,
    Single,
    Network
}
