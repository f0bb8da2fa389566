// Stand-in for the host's Pack and Go library: copies a document with the documents it references (and, if asked, its linked files)
// into a folder, the copies referring to each other. The stand-in knows no libraries, styles, templates or workgroups, so those
// settings change nothing here.
namespace PackAndGoLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Inventor;
    using File = System.IO.File;

    public class PackAndGo
    {
        private readonly string m_sourceFile;
        private readonly string m_destinationFolder;
        private readonly List<string> m_files = new List<string>();

        internal PackAndGo(string sourceFile, string destinationFolder)
        {
            m_sourceFile = Path.GetFullPath(sourceFile);
            m_destinationFolder = Path.GetFullPath(destinationFolder);
        }

        public bool SkipLibraries { get; set; }
        public bool SkipStyles { get; set; }
        public bool SkipTemplates { get; set; }
        public bool CollectWorkgroups { get; set; }
        public bool KeepFolderHierarchy { get; set; }
        public bool IncludeLinkedFiles { get; set; }

        /// <summary>Collects the source and every file it references; the files that are not there come back as missing.</summary>
        public void SearchForReferencedFiles(ref string[] MissingOrOutdatedFiles, ref object IterationMarker)
        {
            var missing = new List<string>();
            var host = new ApplicationObject();
            var pending = new Queue<string>(new[] { m_sourceFile });
            while (pending.Count > 0)
            {
                string file = pending.Dequeue();
                if (m_files.Contains(file, StringComparer.OrdinalIgnoreCase) || missing.Contains(file, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!File.Exists(file))
                {
                    missing.Add(file);
                    continue;
                }
                m_files.Add(file);
                if (!IsDocument(file))
                {
                    continue;
                }
                var document = (DocumentObject)host.Documents.Open(file);
                document.ReferencedFiles.ToList().ForEach(pending.Enqueue);
                if (IncludeLinkedFiles)
                {
                    document.LinkedFiles.Select(l => l.FullFileName).ToList().ForEach(pending.Enqueue);
                }
            }
            MissingOrOutdatedFiles = missing.ToArray();
        }

        public void AddFilesToPackage(ref string[] FilesToAdd)
        {
            m_files.AddRange(FilesToAdd.Select(Path.GetFullPath).Where(File.Exists).Except(m_files, StringComparer.OrdinalIgnoreCase).ToList());
        }

        /// <summary>Writes the package: the files under their common folder's layout (or side by side), documents pointing at the copies.</summary>
        public void CreatePackage(bool OverwriteExisting)
        {
            string root = m_files.Select(Path.GetDirectoryName).Aggregate(CommonFolder);
            var newNames = m_files.ToDictionary(f => f, f => Path.Combine(m_destinationFolder,
                KeepFolderHierarchy ? f.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar) : Path.GetFileName(f)), StringComparer.OrdinalIgnoreCase);
            var host = new ApplicationObject();
            foreach (KeyValuePair<string, string> file in newNames)
            {
                if (File.Exists(file.Value) && !OverwriteExisting)
                {
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(file.Value));
                if (IsDocument(file.Key))
                {
                    ((DocumentObject)host.Documents.Open(file.Key)).SaveCopyAs(file.Value, newNames);
                }
                else
                {
                    File.Copy(file.Key, file.Value, true);
                }
            }
        }

        private static bool IsDocument(string file) => DocumentObject.ReadRoot(file) != null;

        private static string CommonFolder(string a, string b)
        {
            while (!(b + Path.DirectorySeparatorChar).StartsWith(a + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                a = Path.GetDirectoryName(a);
            }
            return a;
        }
    }
}
