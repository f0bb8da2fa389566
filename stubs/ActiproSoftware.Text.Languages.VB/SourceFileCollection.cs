// Stand-in for the Actipro syntax editor's .NET/VB language add-on: a project's source files by path, each queued with its language to be parsed.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection
{
    using System;
    using System.Collections.Generic;

    public class SourceFileCollection
    {
        private readonly Dictionary<string, ISyntaxLanguage> m_files = new Dictionary<string, ISyntaxLanguage>(StringComparer.OrdinalIgnoreCase);

        public int Count => m_files.Count;

        public IEnumerable<string> Paths => m_files.Keys;

        public void QueueFile(ISyntaxLanguage language, string path) => m_files[path] = language;

        public bool Remove(string path) => path != null && m_files.Remove(path);

        public void Clear() => m_files.Clear();
    }
}
