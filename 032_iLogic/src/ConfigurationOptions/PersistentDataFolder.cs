/*
 * Builds the per-release preferences subfolder path and places it under either the current user's
 * local or roaming application-data folder. No folder is created here.
 */
using System;
using System.Globalization;
using System.IO;

namespace iLogic.ConfigurationOptions
{
    internal class PersistentDataFolder
    {
        private const string FolderFormat = @"Autodesk\Inventor {0}\iLogicPreferences";
        private readonly string folderPath;

        internal PersistentDataFolder(string releaseYear)
        {
            // Invariant culture keeps the path independent of the user's locale. A release year Y
            // gives Autodesk\Inventor Y\iLogicPreferences.
            folderPath = string.Format(CultureInfo.InvariantCulture, FolderFormat, releaseYear);
        }

        internal string LocalFolder
        {
            get
            {
                string documentsRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(documentsRoot, folderPath);
            }
        }

        internal string RoamingFolder
        {
            get
            {
                string documentsRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Path.Combine(documentsRoot, folderPath);
            }
        }
    }
}
