// Stand-in for the CAD host's API: the active project, read from its project file (XML: InventorProject/ProjectPaths/ProjectPath with a pathtype of Workspace, Library or Workgroup, a PathName and a Path relative to the file); the projects the host knows are those made active in this session.
namespace Inventor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class FileLocationsObject : FileLocations
    {
        private readonly List<string> m_known = new List<string>();
        /// <summary>The default project's file (in the user's documents; the stand-in never writes it), which has no workspace.</summary>
        private static readonly string DefaultProjectFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Default.ipj");
        private string m_file = DefaultProjectFile;

        /// <summary>The active project file; an empty name is the default project.</summary>
        public string FileLocationsFile
        {
            get => m_file;
            set
            {
                m_file = string.IsNullOrEmpty(value) ? DefaultProjectFile : Path.GetFullPath(value);
                if (!string.IsNullOrEmpty(value) && !m_known.Contains(m_file, StringComparer.OrdinalIgnoreCase))
                {
                    m_known.Add(m_file);
                }
            }
        }

        public string Workspace => Paths("Workspace").Select(p => p.Path).FirstOrDefault() ?? "";

        public void ProjectFiles(out int FileCount, ref string[] FileNames)
        {
            FileNames = m_known.ToArray();
            FileCount = FileNames.Length;
        }

        public void Libraries(out int LibraryCount, ref string[] LibraryNames, ref string[] LibraryPaths) =>
            Fill(Paths("Library"), out LibraryCount, out LibraryNames, out LibraryPaths);

        public void Workgroups(out int WorkgroupCount, ref string[] WorkgroupNames, ref string[] WorkgroupPaths) =>
            Fill(Paths("Workgroup"), out WorkgroupCount, out WorkgroupNames, out WorkgroupPaths);

        private static void Fill(List<(string Name, string Path)> paths, out int count, out string[] names, out string[] folders)
        {
            count = paths.Count;
            names = paths.Select(p => p.Name).ToArray();
            folders = paths.Select(p => p.Path).ToArray();
        }

        private List<(string Name, string Path)> Paths(string type)
        {
            if (!System.IO.File.Exists(m_file))
            {
                return new List<(string, string)>();
            }
            string folder = Path.GetDirectoryName(m_file);
            return XDocument.Load(m_file).Root.Elements("ProjectPaths").Elements("ProjectPath")
                .Where(p => (string)p.Attribute("pathtype") == type)
                .Select(p => ((string)p.Element("PathName") ?? "", Path.GetFullPath(Path.Combine(folder, (string)p.Element("Path") ?? "."))))
                .ToList();
        }
    }
}
