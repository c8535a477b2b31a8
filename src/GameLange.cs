/// <summary>
/// Text ids of the language files that the message popups read; each value is its own name.
/// </summary>
public static class GameLange
{
    /// <summary>
    /// The four numbered subsubtitle ids, the svara one and the two subtitle ids below share the
    /// gamewindow_3v3 prefix.
    /// </summary>
    public const string gamewindow_3v3_subsubtitle_1 = "gamewindow_3v3_subsubtitle_1";
    public const string gamewindow_3v3_subsubtitle_2 = "gamewindow_3v3_subsubtitle_2";
    public const string gamewindow_3v3_subsubtitle_3 = "gamewindow_3v3_subsubtitle_3";
    public const string gamewindow_3v3_subsubtitle_4 = "gamewindow_3v3_subsubtitle_4";
    public const string gamewindow_3v3_subsubtitle_svara = "gamewindow_3v3_subsubtitle_svara";
    public const string gamewindow_3v3_subtitle = "gamewindow_3v3_subtitle";
    public const string gamewindow_3v3_subtitle_1 = "gamewindow_3v3_subtitle_1";
    /// <summary>
    /// The plain svara subtitles come in variants: last turn, last turn with a win, with me and
    /// enemyes, and with only enemyes.
    /// </summary>
    public const string gamewindow_plain_svara_sub_title = "gamewindow_plain_svara_sub_title";
    public const string gamewindow_plain_svara_sub_title_last_turn = "gamewindow_plain_svara_sub_title_last_turn";
    public const string gamewindow_plain_svara_sub_title_last_turn_win = "gamewindow_plain_svara_sub_title_last_turn_win";
    public const string gamewindow_plain_svara_sub_title_me_and_enemyes = "gamewindow_plain_svara_sub_title_me_and_enemyes";
    public const string gamewindow_plain_svara_sub_title_only_enemyes = "gamewindow_plain_svara_sub_title_only_enemyes";
    /// <summary>
    /// The message_ ids pair each title with its subtitle or descriptions, as their names show.
    /// </summary>
    public const string message_fyber_success_subtitle = "message_fyber_success_subtitle";
    public const string message_fyber_success_title = "message_fyber_success_title";
    public const string message_gamewin = "message_gamewin";
    public const string message_gamewin_description = "message_gamewin_description";
    public const string message_networkgame_subtitle = "message_networkgame_subtitle";
    public const string message_networkgame_title = "message_networkgame_title";
    /// <summary>
    /// The no-money message has three description ids and one title id.
    /// </summary>
    public const string message_no_money_description = "message_no_money_description";
    public const string message_no_money_description_2 = "message_no_money_description_2";
    public const string message_no_money_description_3 = "message_no_money_description_3";
    public const string message_no_money_title = "message_no_money_title";
    /// <summary>
    /// The payment problem and payment success messages each have two numbered descriptions and a
    /// title.
    /// </summary>
    public const string message_payment_problem_description_1 = "message_payment_problem_description_1";
    public const string message_payment_problem_description_2 = "message_payment_problem_description_2";
    public const string message_payment_problem_title = "message_payment_problem_title";
    public const string message_payment_success_description_1 = "message_payment_success_description_1";
    public const string message_payment_success_description_2 = "message_payment_success_description_2";
    public const string message_payment_success_title = "message_payment_success_title";
    /// <summary>
    /// The wrong-declare message has two descriptions next to its plain id.
    /// </summary>
    public const string message_wrongdeclare = "message_wrongdeclare";
    public const string message_wrongdeclare_description = "message_wrongdeclare_description";
    /// <summary>
    /// Each value equals its constant's name. A language file entry must therefore use this exact
    /// string, and renaming a value changes the id that is looked up.
    /// </summary>
    public const string message_wrongdeclare_description_2 = "message_wrongdeclare_description_2";
}
