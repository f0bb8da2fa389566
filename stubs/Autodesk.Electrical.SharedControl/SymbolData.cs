// Stand-in for the electrical catalog's shared controls: a symbol file (2D block or 3D part) offered for a catalog item.
namespace Autodesk.Electrical.SharedControl
{
    using System.IO;

    public class SymbolData
    {
        public SymbolData(string content, string imagePath)
        {
            Content = content;
            ImagePath = imagePath ?? content;
        }

        public string Content { get; }
        public string ImagePath { get; }

        public string GetFullFilePath() => Path.GetFullPath(Content);

        /// <summary>The name under which the catalog keeps the symbol: the file's name.</summary>
        public virtual string FormatSymbolName(RowInfo catalogItemInfo) => Path.GetFileName(Content);
    }
}
