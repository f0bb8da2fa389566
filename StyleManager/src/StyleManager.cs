using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace Autodesk.AutodeskInventor.StyleManager
{
    /// <summary>
    /// The known style libraries: the named list the library combo boxes show (the libraries
    /// shipped in the StyleLibraries folder beside the program, then those the user adds) and the
    /// libraries read so far, one instance per folder.
    /// </summary>
    public class StyleManager
    {
        private static readonly Color[] IconColors = { Color.SteelBlue, Color.SeaGreen, Color.DarkOrange, Color.SlateGray };

        public static BindingList<StyleLibraryNameMapItem> StyleLibraryNameMap { get; } = new BindingList<StyleLibraryNameMapItem>();

        /// <summary>The libraries read so far, by full folder path.</summary>
        public static Dictionary<string, StyleLibrary> AllStyleLibraries { get; } = new Dictionary<string, StyleLibrary>();

        public static ResourceManager StyleResources { get; } = new ResourceManager("Autodesk.AutodeskInventor.StyleManager.StyleResources", typeof(StyleManager).Assembly);

        /// <summary>One icon per collection kind, indexed by StyleLibraryInfo.IconIndex.</summary>
        public static ImageList Icons { get; } = CreateIcons();

        public static FolderBrowserDialog OpenDialog { get; } = new FolderBrowserDialog
        {
            Description = StyleResources.GetString("OpenLibraryDescription"),
            ShowNewFolderButton = false
        };

        /// <summary>Reads every named library anew from its folder.</summary>
        public StyleManager()
        {
            AllStyleLibraries.Clear();
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(StyleManager).Assembly.Location), "StyleLibraries");
            if (StyleLibraryNameMap.Count == 0 && Directory.Exists(shipped))
            {
                foreach (string folder in Directory.GetDirectories(shipped).OrderBy(f => f, StringComparer.Ordinal))
                {
                    StyleLibraryNameMap.Add(new StyleLibraryNameMapItem(Path.GetFileName(folder), folder));
                }
            }
            foreach (StyleLibraryNameMapItem item in StyleLibraryNameMap)
            {
                string path = item.StyleLibraryPath;
                GetStyleLibrary(ref path);
            }
        }

        /// <summary>The library in that folder, read once; the path is handed back in full.</summary>
        public static StyleLibrary GetStyleLibrary(ref string name)
        {
            name = Path.GetFullPath(name).TrimEnd(Path.DirectorySeparatorChar);
            if (!AllStyleLibraries.TryGetValue(name, out StyleLibrary library))
            {
                library = new StyleLibrary(name);
                AllStyleLibraries[name] = library;
            }
            return library;
        }

        /// <summary>
        /// Adds the library in that folder at the end of the named list, creating the folder as a
        /// new empty library when it does not exist; a folder whose style files cannot be read
        /// throws and is not added.
        /// </summary>
        public static void AddNamedUserStyleLibrary(ref string fileName)
        {
            string path = Path.GetFullPath(fileName).TrimEnd(Path.DirectorySeparatorChar);
            Directory.CreateDirectory(path);
            GetStyleLibrary(ref path);
            fileName = path;
            StyleLibraryNameMap.Add(new StyleLibraryNameMapItem(Path.GetFileName(path), path));
        }

        private static ImageList CreateIcons()
        {
            ImageList icons = new ImageList { ImageSize = new Size(16, 16) };
            foreach (Color color in IconColors)
            {
                Bitmap bitmap = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.FillRectangle(new SolidBrush(color), 2, 2, 12, 12);
                }
                icons.Images.Add(bitmap);
            }
            return icons;
        }
    }
}
