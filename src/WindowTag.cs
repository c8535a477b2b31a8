/// <summary>
/// Tags for windows, MainMenu through Shop; Undefind is value 0, the default.
/// </summary>
public enum WindowTag
{
    Undefind,
    MainMenu,
    PreGameSetting,
    Game,
    Setting,
    Rules,
    Rate,
    Shop,
}
