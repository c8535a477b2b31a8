namespace XControls.Xml
{
    /// <summary>
    /// Узел xml: имя, внутренний текст, атрибуты и дочерние узлы
    /// </summary>
    public class XmlParserNode
    {
        /// <summary>
        /// Родительский узел, его выставляет коллекция при добавлении
        /// </summary>
        public XmlParserNode parent;

        public XmlParserNode(string name, string innerText)
        {
            Name = name;
            InnerText = innerText;
            Attributes = new XmlParserAttributeCollection();
            ChildNodes = new XmlParserNodeCollection();
        }

        /// <summary>
        /// Имя элемента
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Внутренний текст со всеми потомками
        /// </summary>
        public string InnerText { get; private set; }

        public XmlParserAttributeCollection Attributes { get; private set; }

        public XmlParserNodeCollection ChildNodes { get; private set; }
    }
}
