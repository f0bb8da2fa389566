// Stand-in for the CAD host's API: an assembly's occurrences, one for each file that the assembly places (an occurrence
// added here also becomes a reference; a reference added as the host program's place does gets its occurrence when the
// occurrences are next read), in browser order; also a plain list of occurrences (sub-occurrences, a path).
namespace Inventor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public partial class ComponentOccurrencesObject : ComponentOccurrencesEnumerator
    {
        internal DocumentObject Document => Owner;
        internal ComponentDefinitionObject Definition => ((ModelDocumentObject)Owner).ComponentDefinition;

        /// <summary>The occurrences, with one more for each placed file that has none yet.</summary>
        internal List<ComponentOccurrence> Items
        {
            get
            {
                if (Owner != null && Document.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    var placed = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    foreach (string file in Document.ReferencedFiles)
                    {
                        placed[file] = placed.TryGetValue(file, out int count) ? count + 1 : 1;
                        if (m_occurrences.Count(o => string.Equals(((ComponentOccurrenceObject)o).File, file, StringComparison.OrdinalIgnoreCase)) < placed[file])
                        {
                            m_occurrences.Add(new ComponentOccurrenceObject(this, file, NextName(file), new MatrixObject()));
                        }
                    }
                }
                return m_occurrences;
            }
        }

        public int Count => Items.Count;

        public ComponentOccurrence this[int Index] => Items[Index - 1];

        public ComponentOccurrence get_ItemByName(string Name) =>
            Items.FirstOrDefault(o => o.Name == Name) ?? throw new ArgumentException("No occurrence named " + Name);

        public ComponentOccurrence Add(string FullDocumentName, Matrix Position)
        {
            string file = Path.GetFullPath(FullDocumentName);
            var occurrence = new ComponentOccurrenceObject(this, file, NextName(file), Position);
            Items.Add(occurrence);
            Document.AddReference(file);
            return occurrence;
        }

        /// <summary>The file's name with the first number that no occurrence of this assembly has.</summary>
        internal string NextName(string file)
        {
            string stem = Path.GetFileNameWithoutExtension(file);
            int n = 1;
            while (m_occurrences.Exists(o => o.Name == stem + ":" + n))
            {
                n++;
            }
            return stem + ":" + n;
        }

        /// <summary>Moves an occurrence before or after another in the browser order.</summary>
        internal void Move(ComponentOccurrence occurrence, ComponentOccurrence target, bool before)
        {
            if (occurrence == target)
            {
                return;
            }
            Items.Remove(occurrence);
            m_occurrences.Insert(m_occurrences.IndexOf(target) + (before ? 0 : 1), occurrence);
        }

        internal void ReadFrom(IEnumerable<XElement> occurrences)
        {
            m_occurrences.AddRange(occurrences.Select(o => ComponentOccurrenceObject.FromXml(this, o)));
        }
    }
}
