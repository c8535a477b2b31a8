/*
 * Holds parsed XML attributes and finds one by name, either exactly or ignoring case. The
 * one-argument Add is hidden and marked obsolete as an error, so callers of Add must pass the
 * owning node, which is stored on the attribute before it is appended.
 */
using System.Collections.Generic;

namespace XControls.Xml
{
    public class XmlParserAttributeCollection : List<XmlParserAttribute>
    {
        public XmlParserAttributeCollection(IEnumerable<XmlParserAttribute> collection) : base(collection)
        {
        }

        public XmlParserAttributeCollection()
        {
        }

        public XmlParserAttributeCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Case-insensitive lookup, since registered is false.
        /// </summary>
        public XmlParserAttribute this[string name]
        {
            get { return this[name, false]; }
        }

        public XmlParserAttribute this[string name, bool registered]
        {
            get
            {
                // Scans in list order and returns the first match. With registered false, "ID"
                // matches "id". Returns null when nothing matches.
                for (int i = 0; i < Count; i++)
                {
                    if (registered)
                    {
                        if (this[i].Name == name)
                        {
                            return this[i];
                        }
                    }
                    else
                    {
                        if (this[i].Name.ToLower() == name.ToLower())
                        {
                            return this[i];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Устарело
        /// </summary>
        [System.Obsolete("", true)]
        new public void Add(XmlParserAttribute node)
        {

        }

        public void Add(XmlParserNode parent, XmlParserAttribute attr)
        {
            // Sets the owner before appending.
            attr.parent = parent;
            base.Add(attr);
        }
    }
}
