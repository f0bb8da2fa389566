// Stand-in for the CAD host's API: saves copies of a set of documents under new names, their references among the set pointing at the copies.
namespace Inventor
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class FileSaveAs
    {
        private readonly List<(ApprenticeServerDocument Document, string FileName)> m_files = new List<(ApprenticeServerDocument, string)>();

        public void AddFileToSave(ApprenticeServerDocument Document, string FullFileName)
        {
            m_files.Add((Document, Path.GetFullPath(FullFileName)));
        }

        public void ExecuteSaveCopyAs()
        {
            var newNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var file in m_files)
            {
                newNames[file.Document.FullFileName] = file.FileName;
            }
            foreach (var file in m_files)
            {
                file.Document.Document.SaveCopyAs(file.FileName, newNames);
            }
            m_files.Clear();
        }
    }
}
