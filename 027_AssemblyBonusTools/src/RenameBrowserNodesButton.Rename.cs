using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Inventor;
using AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools
{
    internal partial class RenameBrowserNodesButton
    {
        /// <summary>
        /// Names each occurrence after its document, as chosen in the form: the file name, the part number or the
        /// document's own name, with the next free ":n" for that name. Suppressed and substitute occurrences keep
        /// their names. The occurrences inside a sub-assembly are named in its document, once a document.
        /// </summary>
        private void RenameOccurrences(ComponentOccurrences occurrences, ref HashSet<Document> renamedDocs)
        {
            Dictionary<string, int> counts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (ComponentOccurrence occurrence in occurrences)
            {
                if (occurrence.Suppressed || occurrence.IsSubstituteOccurrence)
                {
                    continue;
                }
                Document document = (Document)occurrence.Definition.Document;
                string baseName = m_strSelectedName == Resources.IDS_FILENAME ? Path.GetFileNameWithoutExtension(document.FullFileName)
                    : m_strSelectedName == Resources.IDS_PARTNUM ? Convert.ToString(document.PropertySets["Design Tracking Properties"].Cast<Property>().First(p => p.Name == "Part Number").Value)
                    : Path.GetFileNameWithoutExtension(document.DisplayName);
                counts.TryGetValue(baseName, out int count);
                counts[baseName] = ++count;
                occurrence.Name = baseName + ":" + count;

                if (document.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject && renamedDocs.Add(document))
                {
                    RenameOccurrences(((AssemblyDocument)document).ComponentDefinition.Occurrences, ref renamedDocs);
                }
            }
        }
    }
}
