using System;
using System.IO;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Reads the zone that a downloaded file was marked with (its Zone.Identifier stream).
    /// </summary>
    public static class MarkOfTheWeb
    {
        private const int InternetZone = 3;

        /// <summary>
        /// True when the file is marked as coming from the Internet or restricted zone. A file with no
        /// mark is not. A mark that can't be read throws.
        /// </summary>
        public static bool IsFromUntrustedZone(string path)
        {
            string zoneStream = path + ":Zone.Identifier";
            if (!File.Exists(zoneStream))
                return false;

            foreach (string line in File.ReadAllLines(zoneStream))
            {
                string trimmed = line.Trim();
                if (trimmed.StartsWith("ZoneId=", StringComparison.OrdinalIgnoreCase))
                    return int.Parse(trimmed.Substring("ZoneId=".Length)) >= InternetZone;
            }
            return false;
        }
    }
}
