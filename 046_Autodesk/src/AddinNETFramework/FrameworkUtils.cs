namespace AddinNETFramework
{
    using System;
    using System.IO;

    /// <summary>
    /// Where the host keeps its per-user files.
    /// </summary>
    public static class FrameworkUtils
    {
        /// <summary>The host's roaming folder of this release: the user's application data, the maker, the product and its release year.</summary>
        public static string InventorRoamingFolder(Inventor.Application app) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "Inventor " + app.SoftwareVersion.DisplayVersion.Split('.')[0]);
    }
}
