/*
 * Static helpers that locate and name the mapping files. GetCADFormatItems scans a folder and
 * keeps the files whose names carry the configured prefix and suffix plus a format key found in
 * FormatMap. It wraps each kept file as a CADFormatItem with the key's display text.
 * GetPropertyFolder builds the folder path from the registry release version, and
 * GetProductReleaseVersion turns a registry version string into a year-style release number.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows;

namespace AnyCADPropertyMappingTool
{
    public class FileOperation
    {
        // Key for the CAD format
        private const string NXFormatKey = "NX";
        private const string CreoFormatKey = "Creo";
        private const string STEPFormatKey = "STEP";
        private const string SWFormatKey = "SW";
        private const string CatiaFormatKey = "Catia";
        private const string SolidEdgeFormatKey = "SolidEdge";
        private const string FusionFormatKey = "Fusion";

        private static Dictionary<string, string> formatMap;

        public static Dictionary<string, string> FormatMap
        {
            get
            {
                if (formatMap == null)
                {
                    // The map is built once, on first access. Keys compare case-insensitively, so
                    // "nx" finds the NX entry; a key that is not in the map throws
                    // KeyNotFoundException on lookup.
                    formatMap = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase) {
                    { NXFormatKey, Properties.Resources.NXFormat},
                    { CreoFormatKey, Properties.Resources.CreoFormat},
                    { STEPFormatKey, Properties.Resources.STEPFormat},
                    { SWFormatKey, Properties.Resources.SWFormat},
                    { CatiaFormatKey, Properties.Resources.CatiaFormat},
                    { SolidEdgeFormatKey, Properties.Resources.SolidEdgeFormat}, 
                    };
                }
                return FileOperation.formatMap;
            }
        }

        public static string GetProductReleaseVersion(string inventorVersion)
        {

            string result = string.Empty;
            try
            {
                // The input must begin with the RegistryVersion resource text, and the rest is
                // read as major.minor. Null input or any parse failure ends in the catch and
                // returns an empty string.
                if (!inventorVersion.StartsWith(Properties.Resources.RegistryVersion))
                    return result;

                string[] version = inventorVersion.Substring(Properties.Resources.RegistryVersion.Length).Split('.');
                if (version.Length <= 1)
                    return result;

                int primaryNumber = Int32.Parse(version[0]);
                int secondaryNumber = Int32.Parse(version[1]);
                // A major of 12 or more counts from 2008, so a rest of "24.1" gives 24 - 12 + 2008
                // = 2020 plus ".1", i.e. "2020.1". A rest of "12.0" gives "2008", because a zero
                // minor is dropped.
                if (primaryNumber >= 12)
                {
                    result += (primaryNumber - 12 + 2008).ToString();
                }
                else
                {
                    result += primaryNumber.ToString();
                }

                if (secondaryNumber != 0)
                {
                    result += ".";
                    result += secondaryNumber.ToString();
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }
        public static string GetPropertyFolder()
        {
            // The InventorPropertyFolder setting is appended to the common documents path, and the
            // combined string is used as a composite format. The release version, which is empty
            // when not found, fills its placeholder.
            string propertyFormat = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) +
                ConfigurationManager.AppSettings["InventorPropertyFolder"];
            string version = RegistryOperation.GetInventorReleaseVersion();
            return String.Format(propertyFormat, version);
        }

        public static bool CopyFile(string sourceFilePath, string destFilePath)
        {
            try
            {
                // An existing destination file is overwritten; any exception is reported as false.
                File.Copy(sourceFilePath, destFilePath, true);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static ObservableCollection<CADFormatItem> GetCADFormatItems(string path)
        {
            string foldPath = path;
            ObservableCollection<CADFormatItem> CADItems = new ObservableCollection<CADFormatItem>();
            // A missing folder returns null, not an empty collection.
            if (!Directory.Exists(foldPath))
                return null;

            DirectoryInfo di = new DirectoryInfo(foldPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                CADFormatItem cadFormatItem = new CADFormatItem();
                cadFormatItem.CADFilePath = fi.FullName;
                string fileName = fi.Name;

                if (fileName.StartsWith(ConfigurationManager.AppSettings["InventorPropertyFilePrefix"])
                    && fileName.EndsWith(ConfigurationManager.AppSettings["InventorPropertyFileSuffix"])
                    )
                {
                    // After the prefix is stripped, the text before the first dot is the format
                    // key. For example, prefix + "Creo.xml" gives "Creo"; an unknown key throws in
                    // the indexer, so the file is skipped.
                    fileName = fileName.Substring(ConfigurationManager.AppSettings["InventorPropertyFilePrefix"].Length);
                    string[] temp = fileName.Split('.');
                    try
                    {
                        cadFormatItem.CADFormat = FormatMap[temp[0]];
                    }
                    catch
                    {
                        cadFormatItem.CADFormat = null;

                    }
                    if (cadFormatItem.CADFormat != null)
                        CADItems.Add(cadFormatItem);
                }
            }
            return CADItems;
        }

    }
}
