// The folders of the current theme's images.
using System;
using System.IO;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvThemeManager
    {
        public static InvThemeManager Instance { get; } = new InvThemeManager();

        public bool IsDarkTheme { get; set; }

        /// <summary>The folder of the theme's images (its large images when asked), ending with a separator.</summary>
        public string GetThemeImagePath(bool large)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", IsDarkTheme ? "Dark" : "Light", large ? "Large" : "Small");
            return folder + Path.DirectorySeparatorChar;
        }
    }
}
