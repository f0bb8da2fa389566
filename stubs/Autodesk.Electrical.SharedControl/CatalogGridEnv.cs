// Stand-in for the electrical catalog's shared controls: the settings that the program gives the catalog grid.
namespace Autodesk.Electrical.SharedControl
{
    using System.Collections.ObjectModel;

    public class CatalogGridEnv
    {
        public enum MiscCatMode
        {
            DONTCARE,
            INCLUDE,
            EXCLUDE
        }

        public enum FileSearchMode
        {
            FOLDER,
            SUBDIRECTORIES
        }

        public MiscCatMode MiscCatPreference { get; set; }
        public bool MiscCatChanged { get; set; }
        public bool IsInventorMode { get; set; }
        public bool IsDisplay2DSymbols { get; set; } = true;
        public FileSearchMode DwgFileSearchMode { get; set; }
        public Collection<string> LibraryFullPaths { get; set; } = new Collection<string>();
        public string DefaultDbFullPath { get; set; }
        public string TemplateDbFullPath { get; set; }
    }
}
