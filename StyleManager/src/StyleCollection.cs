using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutodeskInventor.StyleManager
{
    /// <summary>
    /// The styles of one kind in one library, read from and written to its style file:
    /// &lt;Styles Version="n"&gt; holding &lt;Style&gt; elements. A file without a version was
    /// written by version 1.
    /// </summary>
    public class StyleCollection
    {
        private readonly List<Style> _styles = new List<Style>();

        internal StyleCollection(StyleLibrary library, StyleLibraryInfo info, int version)
        {
            Library = library;
            Info = info;
            Version = version;
        }

        internal static StyleCollection Load(StyleLibrary library, StyleLibraryInfo info, string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            StyleCollection collection = new StyleCollection(library, info, (int?)root.Attribute("Version") ?? 1);
            foreach (XElement element in root.Elements("Style"))
            {
                collection._styles.Add(new Style(collection, element));
            }
            return collection;
        }

        internal StyleLibrary Library { get; }

        internal StyleLibraryInfo Info { get; }

        internal int Version { get; set; }

        internal string FileName => Path.Combine(Library.FolderPath, Info.FileName);

        public string InternalName => Info.InternalName;

        public StyleName get_Name(int index) => Info.get_Name(index);

        /// <summary>The same name for late-bound readers.</summary>
        public StyleName Name => get_Name(0);

        public IEnumerable<Style> Styles => _styles.ToList();

        internal Style Find(string name) => _styles.FirstOrDefault(s => s.get_Name(0).Text == name);

        /// <summary>Puts a copy of the element in, replacing the style of the same name.</summary>
        internal void Put(XElement element)
        {
            Style existing = Find((string)element.Attribute("Name"));
            if (existing != null)
            {
                existing.Element = new XElement(element);
            }
            else
            {
                _styles.Add(new Style(this, new XElement(element)));
            }
        }

        internal void Remove(Style style) => _styles.Remove(style);

        internal void Save()
        {
            new XDocument(new XElement("Styles", new XAttribute("Version", Version), _styles.Select(s => s.Element))).Save(FileName);
        }
    }
}
