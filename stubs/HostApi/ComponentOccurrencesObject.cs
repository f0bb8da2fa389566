// Stand-in for the CAD host's API: the components of an assembly made here (none are placed through the API).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ComponentOccurrencesObject : ComponentOccurrences
    {
        private readonly List<ComponentOccurrence> m_occurrences = new List<ComponentOccurrence>();

        public IEnumerator GetEnumerator() => m_occurrences.GetEnumerator();

        public int Count => m_occurrences.Count;

        internal DocumentObject Owner { get; set; }

        /// <summary>Places the document at that position (a reference of the assembly); the occurrence is named after the
        /// document and its number.</summary>
        public ComponentOccurrence Add(string FullDocumentName, Matrix Position)
        {
            Document placed = Owner.Documents.FindOrOpenReferenced(FullDocumentName);
            Owner.AddReference(FullDocumentName);
            string name = System.IO.Path.GetFileNameWithoutExtension(FullDocumentName);
            int number = 1 + m_occurrences.Count(o => o.Name.StartsWith(name + ":"));
            var occurrence = new ComponentOccurrenceObject(placed, name + ":" + number, Position)
            {
                Parent = (Owner as AssemblyDocument)?.ComponentDefinition,
                ReferencedDocumentDescriptor = new DocumentDescriptorObject(Owner, Owner.ReferencedFiles.Count() - 1),
            };
            m_occurrences.Add(occurrence);
            return occurrence;
        }
    }
}
