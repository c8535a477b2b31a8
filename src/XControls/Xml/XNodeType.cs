namespace XControls.Xml
{
    /// <summary>
    /// Типы узлов
    /// </summary>
    public enum XNodeType
    {
        /// <summary>
        /// Неизвестный тип узла
        /// </summary>
        None,
        /// <summary>
        /// Комментарий
        /// </summary>
        Coment,
        /// <summary>
        /// Внутренний текст
        /// </summary>
        InnerText,
        /// <summary>
        /// JSON - строка
        /// </summary>
        JSONString,
        /// <summary>
        /// JSON - другое
        /// </summary>
        JSONOther,
    }
}
