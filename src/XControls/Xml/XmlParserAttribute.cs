namespace XControls.Xml
{
    /// <summary>
    /// Атрибут узла xml
    /// </summary>
    public class XmlParserAttribute
    {
        /// <summary>
        /// Узел, которому принадлежит атрибут, его выставляет коллекция при добавлении
        /// </summary>
        public XmlParserNode parent;

        public XmlParserAttribute(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
