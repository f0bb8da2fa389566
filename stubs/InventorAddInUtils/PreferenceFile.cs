// Stand-in for the host's add-in utility library: an add-in's preference file, read from the user's (or all users')
// application data folder (Host/Preferences/<name>.xml) and written back when it is disposed unless opened read-only.
namespace InventorAddInUtils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    public class PreferenceFile : IDisposable
    {
        private static readonly Dictionary<int, PreferenceFile> s_open = new Dictionary<int, PreferenceFile>();
        private static int s_lastId;
        private readonly bool m_readOnly;
        private readonly string m_path;
        private readonly int m_id;

        public PreferenceFile(bool readOnly, string fileName, bool allUsers)
        {
            m_readOnly = readOnly;
            string folder = Environment.GetFolderPath(allUsers ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData);
            m_path = Path.Combine(folder, "Host", "Preferences", fileName + ".xml");
            Root = File.Exists(m_path) ? XDocument.Load(m_path).Root : new XElement("Preferences");
            lock (s_open)
            {
                m_id = ++s_lastId;
                s_open[m_id] = this;
            }
        }

        /// <summary>One element a value: <c>&lt;Value Key="Form\StartUp" Name="FormXPos"&gt;100&lt;/Value&gt;</c>.</summary>
        internal XElement Root { get; }

        public int Id() => m_id;

        internal static PreferenceFile Find(int id)
        {
            lock (s_open)
            {
                return s_open.TryGetValue(id, out PreferenceFile file) ? file : null;
            }
        }

        public void Dispose()
        {
            lock (s_open)
            {
                s_open.Remove(m_id);
            }
            if (!m_readOnly)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_path));
                new XDocument(Root).Save(m_path);
            }
        }
    }
}
