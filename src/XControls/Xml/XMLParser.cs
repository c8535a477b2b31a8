/*
 * Load parses an XML string with XmlDocument and copies its root element recursively into
 * XmlParserNode objects, keeping name, full inner text, attributes and child elements in document
 * order. Malformed XML throws from LoadXml before MainNode is assigned.
 */
using System.Xml;

namespace XControls.Xml
{
    /// <summary>
    /// Разбор xml-строки в дерево узлов: элементы и их атрибуты в порядке документа
    /// </summary>
    public class XMLParser
    {
        /// <summary>
        /// Корневой элемент документа
        /// </summary>
        public XmlParserNode MainNode { get; private set; }

        /// <summary>
        /// Загрузить xml-строку
        /// </summary>
        public void Load(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps loading from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            MainNode = ReadNode(doc.DocumentElement);
        }

        static XmlParserNode ReadNode(XmlElement element)
        {
            XmlParserNode node = new XmlParserNode(element.Name, element.InnerText);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                node.Attributes.Add(node, new XmlParserAttribute(attribute.Name, attribute.Value));
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                // Text, comment and whitespace children are skipped. Their text still reaches the
                // parent through InnerText.
                if (child is XmlElement childElement)
                {
                    node.ChildNodes.Add(node, ReadNode(childElement));
                }
            }
            return node;
        }
    }
}
