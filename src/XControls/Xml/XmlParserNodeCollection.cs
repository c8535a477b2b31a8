using System;
using System.Collections.Generic;

namespace XControls.Xml
{
    /// <summary>
    /// Коллекция узлов
    /// </summary>
    public class XmlParserNodeCollection : List<XmlParserNode>
    {
        /// <summary>
        /// Создать коллекцию
        /// </summary>
        public XmlParserNodeCollection(IEnumerable<XmlParserNode> collection) : base(collection) { }
        /// <summary>
        /// Создать коллекцию
        /// </summary>
        public XmlParserNodeCollection() : base() { }
        /// <summary>
        /// Создать коллекцию
        /// </summary>
        public XmlParserNodeCollection(int capacity) : base(capacity) { }

        /// <summary>
        /// Вернуть узел
        /// </summary>
        /// <param name="name">Имя элемента</param>
        public XmlParserNode this[string name]
        {
            // An empty collection returns null before any lookup; otherwise the lookup ignores
            // letter case.
            get
            {
                if (this.Count == 0)
                    return null;
                else
                    return this[name, false];
            }
        }
        /// <summary>
        /// Вернуть узел с поиском (с учетом регистра или без регистра)
        /// </summary>
        /// <param name="registered">С учетом регистра</param>
        public XmlParserNode this[string name, bool registered]
        {
            get
            {
                if (this.Count == 0)
                    return null;
                else
                {
                    // True compares names exactly, false compares them ordinally ignoring case;
                    // either way the first match in list order wins, so duplicate names hide later
                    // nodes.
                    if (registered) // СУЧЕТОМ регистра
                    {
                        for (int i = 0; i < this.Count; i++)
                        {
                            if (this[i].Name == name)
                                return this[i];
                        }
                    }
                    else // БЕЗ учета регистра
                    {
                        for (int i = 0; i < this.Count; i++)
                        {
                            // Assumes every stored node has a non-null Name, or Equals throws.
                            if (this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                                return this[i];
                        }
                    }
                    // Null, not an exception, signals that no node has this name.
                    return null;
                }
            }
        }

        /// <summary>
        /// Устаревший метод
        /// </summary>
        [Obsolete("Use 'Add(XmlParserNode parent, XmlParserNode node)'", true)]
        public void Add(XmlParserNode node) { }
        /// <summary>
        /// Добавить элемент
        /// </summary>
        public void Add(XmlParserNode parent, XmlParserNode node)
        {
            // The parent link is set before the node is stored, so every node added here knows its
            // parent; the node must not be null.
            node.parent = parent;
            base.Add(node);
        }

    }
}
