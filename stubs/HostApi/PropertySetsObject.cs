// Stand-in for the CAD host's API: a document's property sets, with the four that every new document has.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public partial class PropertySetsObject : PropertySets
    {
        private readonly List<PropertySetObject> m_sets = new List<PropertySetObject>();

        public int Count => m_sets.Count;

        // By 1-based position, by name or by the set's internal name (its format id).
        public PropertySet this[object Index] =>
            (Index is int position ? m_sets.ElementAtOrDefault(position - 1)
                : m_sets.FirstOrDefault(s => s.Name == (string)Index || PropertySetInternalNames.Of(s.Name) == (string)Index))
            ?? throw new ArgumentException("No property set " + Index + ".");

        public bool PropertySetExists(string PropertySetName, out object PropertySet)
        {
            PropertySet = m_sets.FirstOrDefault(s => s.Name == PropertySetName);
            return PropertySet != null;
        }

        public IEnumerator GetEnumerator() => m_sets.GetEnumerator();

        internal void AddDefaults(string title)
        {
            m_sets.Clear();
            // Ids here follow position from 2, so Author gets 3 and Part Number gets 2, while the
            // host uses fixed ids such as Title 2, Author 4 and Part Number 5, and puts more
            // properties in each set.
            m_sets.Add(new PropertySetObject("Inventor Summary Information", ("Title", title), ("Author", System.Environment.UserName)));
            m_sets.Add(new PropertySetObject("Inventor Document Summary Information", ("Company", "")));
            m_sets.Add(new PropertySetObject("Design Tracking Properties", ("Part Number", title), ("Description", "")));
            m_sets.Add(new PropertySetObject("Inventor User Defined Properties"));
        }

        internal void ReadFrom(IEnumerable<XElement> sets)
        {
            m_sets.Clear();
            foreach (XElement set in sets)
            {
                m_sets.Add(new PropertySetObject((string)set.Attribute("name"),
                    set.Elements("Property").Select(p => ((string)p.Attribute("name"), p.Value)).ToArray()));
            }
        }

        internal IEnumerable<XElement> ToXml() =>
            m_sets.Select(s => new XElement("PropertySet", new XAttribute("name", s.Name),
                s.Properties.Select(p => new XElement("Property", new XAttribute("name", p.Name), Convert.ToString(p.Value)))));
    }
}
