using System.Resources;

namespace Autodesk.AutodeskInventor.StyleManager
{
    /// <summary>
    /// One kind of style collection: its internal name, the style file that holds it in a library
    /// folder, and its icon in StyleManager.Icons.
    /// </summary>
    public class StyleLibraryInfo
    {
        public StyleLibraryInfo(string internalName, string fileName, int iconIndex)
        {
            InternalName = internalName;
            FileName = fileName;
            IconIndex = iconIndex;
        }

        public string InternalName { get; }

        public string FileName { get; }

        public int IconIndex { get; }

        /// <summary>
        /// The display name in the current UI language (index 0), from StyleResources under the
        /// internal name.
        /// </summary>
        public StyleName get_Name(int index)
        {
            ResourceManager resources = StyleManager.StyleResources;
            string name = InternalName;
            string item0 = "";
            string item1 = "";
            string item2 = "";
            return new StyleName(Utilities.SafeLoadString(ref resources, ref name, ref item0, ref item1, ref item2));
        }

        /// <summary>The same name for late-bound readers.</summary>
        public StyleName Name => get_Name(0);
    }
}
