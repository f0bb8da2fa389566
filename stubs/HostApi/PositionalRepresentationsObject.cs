// Stand-in for the CAD host's API: an assembly's positional representations by name (the next free "Position<n>" when
// none is given).
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public partial class PositionalRepresentationsObject : PositionalRepresentations
    {
        private readonly RepresentationsManagerObject m_manager;
        private readonly List<PositionalRepresentationObject> m_representations = new List<PositionalRepresentationObject>();

        internal PositionalRepresentationsObject(RepresentationsManagerObject manager)
        {
            m_manager = manager;
            m_representations.Add(new PositionalRepresentationObject(manager, LanguageToolsObject.PrimaryModelStateName, true));
        }

        public int Count => m_representations.Count;

        public PositionalRepresentation this[string Name] =>
            m_representations.Find(r => r.Name == Name) ?? throw new ArgumentException("No positional representation named " + Name);

        public PositionalRepresentation Add(string Name = "")
        {
            for (int n = m_representations.Count; string.IsNullOrEmpty(Name) || m_representations.Exists(r => r.Name == Name); n++)
            {
                Name = "Position" + n;
            }
            var representation = new PositionalRepresentationObject(m_manager, Name, false);
            m_representations.Add(representation);
            return representation;
        }

        public IEnumerator GetEnumerator() => m_representations.GetEnumerator();
    }
}
