// Stand-in for the CAD host's API: a document's attribute sets, saved in its XML (a byte array as base64).
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    public class AttributeSetsObject : AttributeSets
    {
        private readonly List<AttributeSetObject> m_sets = new List<AttributeSetObject>();

        public int Count => m_sets.Count;
        [System.Runtime.CompilerServices.IndexerName("ItemByIndex")]
        public AttributeSet this[object Index] => get_Item(Index);

        public AttributeSet get_Item(object Index) =>
            Index is string name
                ? m_sets.FirstOrDefault(s => s.Name == name) ?? throw new ArgumentException("No attribute set named " + name)
                : m_sets[Convert.ToInt32(Index) - 1];

        public bool get_NameIsUsed(string AttributeSetName) => m_sets.Any(s => s.Name == AttributeSetName);

        /// <summary>
        /// CopyWithOwner is ignored in this stub; in Inventor it decides whether the attribute set
        /// is copied along with the object that owns it.
        /// </summary>
        public AttributeSet Add(string AttributeSetName, bool CopyWithOwner = false)
        {
            if (get_NameIsUsed(AttributeSetName))
            {
                throw new ArgumentException("The attribute set " + AttributeSetName + " already exists");
            }
            var set = new AttributeSetObject(this, AttributeSetName);
            m_sets.Add(set);
            Changed?.Invoke();
            return set;
        }

        internal void Remove(AttributeSetObject set)
        {
            m_sets.Remove(set);
            Changed?.Invoke();
        }

        /// <summary>Told of every change of the sets or their attributes (the document then needs saving).</summary>
        internal Action Changed { get; set; }

        public IEnumerator GetEnumerator() => m_sets.ToList().GetEnumerator();

        internal IEnumerable<XElement> ToXml() =>
            m_sets.Select(s => new XElement("AttributeSet", new XAttribute("name", s.Name),
                s.Cast<Attribute>().Select(a => new XElement("Attribute", new XAttribute("name", a.Name), new XAttribute("type", a.ValueType), Text(a)))));

        internal void ReadFrom(IEnumerable<XElement> sets)
        {
            Action changed = Changed;
            Changed = null;
            m_sets.Clear();
            foreach (XElement element in sets)
            {
                AttributeSet set = Add((string)element.Attribute("name"));
                foreach (XElement attribute in element.Elements("Attribute"))
                {
                    var type = (ValueTypeEnum)Enum.Parse(typeof(ValueTypeEnum), (string)attribute.Attribute("type"));
                    set.Add((string)attribute.Attribute("name"), type, Value(type, attribute.Value));
                }
            }
            Changed = changed;
        }

        private static string Text(Attribute attribute) =>
            attribute.ValueType == ValueTypeEnum.kByteArrayType
                ? Convert.ToBase64String((byte[])attribute.Value ?? new byte[0])
                : Convert.ToString(attribute.Value, CultureInfo.InvariantCulture);

        private static object Value(ValueTypeEnum type, string text)
        {
            switch (type)
            {
                case ValueTypeEnum.kIntegerType: return int.Parse(text, CultureInfo.InvariantCulture);
                case ValueTypeEnum.kDoubleType: return double.Parse(text, CultureInfo.InvariantCulture);
                case ValueTypeEnum.kBooleanType: return bool.Parse(text);
                case ValueTypeEnum.kByteArrayType: return Convert.FromBase64String(text);
                default: return text;
            }
        }
    }
}
