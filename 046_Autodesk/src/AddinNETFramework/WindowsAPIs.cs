namespace AddinNETFramework
{
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Linq;
    using Autodesk.InventorAddins.Common;

    /// <summary>
    /// What the add-ins ask of the operating system: the installed fonts, an error shown to the user.
    /// </summary>
    public static class WindowsAPIs
    {
        /// <summary>The family names of the installed fonts, in order.</summary>
        public static string[] GetInstalledFonts()
        {
            using (var fonts = new InstalledFontCollection())
            {
                return fonts.Families.Select(family => family.Name).ToArray();
            }
        }

        public static void ShowErrorMessage(Exception e) => FwModalDialogs.ErrorMessage(e.GetType().Name, e.Message);
    }
}
