// Stand-in for the CAD host's API: placing a part or assembly file in an assembly (the file is opened, the
// occurrence named after it with the next free number); also a list of occurrences (sub-occurrences, a path).
namespace Inventor
{
    using System.Collections.Generic;
    using System.IO;

    public partial class ComponentOccurrencesObject : ComponentOccurrencesEnumerator
    {
        internal ComponentDefinitionObject Owner;

        internal List<ComponentOccurrence> Items => m_occurrences;

        public int Count => m_occurrences.Count;

        public ComponentOccurrence Add(string FullDocumentName, Matrix Position)
        {
            var documents = ((DocumentObject)Owner.FactoryDocument).Documents;
            _Document active = documents.Application.ActiveDocument;
            Document document = documents.Open(FullDocumentName, false);
            // Placing a component leaves the assembly active.
            documents.Application.ActiveDocument = active;
            string stem = Path.GetFileNameWithoutExtension(document.FullFileName);
            int n = 1;
            while (m_occurrences.Exists(o => o.Name == stem + ":" + n)) n++;
            var occurrence = new ComponentOccurrenceObject(document, stem + ":" + n, Position);
            m_occurrences.Add(occurrence);
            documents.Application.AssemblyEventsObject.NewOccurrence((_AssemblyDocument)Owner.FactoryDocument, occurrence);
            return occurrence;
        }
    }
}
