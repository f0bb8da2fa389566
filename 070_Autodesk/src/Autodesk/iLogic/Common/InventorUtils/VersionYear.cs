/*
 * Extracts the leading field of a dotted version string, such as the display version an Inventor
 * server reports.
 */
namespace Autodesk.iLogic.Common.InventorUtils
{
    using System;
    using Inventor;

    public static class VersionYear
    {
        public static string GetYear(string displayVersion)
        {
            if (displayVersion == null)
            {
                return null;
            }
            int dotIdx = displayVersion.IndexOf('.');
            // Keeps the text before the first dot, so "12.3.4" gives "12"; a string with no dot,
            // including an empty one, comes back whole.
            return dotIdx < 0 ? displayVersion : displayVersion.Substring(0, dotIdx);
        }

        [System.CLSCompliant(false)]
        public static string GetVersionYear(InventorServer inventorServer)
        {
            return GetYear(inventorServer.SoftwareVersion.DisplayVersion);
        }
    }
}
