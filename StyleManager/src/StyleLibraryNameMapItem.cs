namespace Autodesk.AutodeskInventor.StyleManager
{
    /// <summary>
    /// A named entry of StyleManager.StyleLibraryNameMap: the name shown and the library folder.
    /// </summary>
    public class StyleLibraryNameMapItem
    {
        public StyleLibraryNameMapItem(string name, string styleLibraryPath)
        {
            Name = name;
            StyleLibraryPath = styleLibraryPath;
        }

        public string Name { get; set; }

        public string StyleLibraryPath { get; set; }

        public override string ToString() => Name;
    }
}
