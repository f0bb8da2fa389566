/*
 * Holds one option set of type T in memory, created lazily from a factory. It moves that set to
 * and from the live Inventor settings (Load and Save) and XML files (LoadFrom and SaveAs through
 * XmlSerializer). The export folder is the local application-data preferences folder for the
 * Inventor release year. File errors appear in a message box, except that a failed load stays
 * silent when the application is in silent operation.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.CommonUI.UI;
using iLogic.My.Resources;

namespace iLogic.ConfigurationOptions
{
    internal class OptionsManager<T> where T : BaseOptions
    {
        #region private fields...

        readonly string optionsDirectory;
        readonly string optionsExportDirectory;
        readonly string defaultOptionsFilename;
        readonly string originalInstalledOptionsPath;
        readonly string optionsFilePath;
        T options;
        readonly Func<T> defaultFactory;

        #endregion

        #region Constructors
        internal OptionsManager(string inventorVersion, string optionsFilename, Func<T> defaultFactoryArg)
        {
            // The version string is reduced to a release year, so each Inventor release gets its
            // own preferences folders.
            string inventorReleaseYear = Autodesk.iLogic.Common.InventorUtils.VersionYear.GetYear(inventorVersion);
            defaultFactory = defaultFactoryArg;
            PersistentDataFolder dataFolder = new PersistentDataFolder(inventorReleaseYear);
            optionsDirectory = dataFolder.RoamingFolder;
            optionsFilePath = Path.Combine(optionsDirectory, optionsFilename);
            defaultOptionsFilename = optionsFilename;
            optionsExportDirectory = dataFolder.LocalFolder;
            originalInstalledOptionsPath = Path.Combine(iLogicDirectories.InventorPath, @"..\iLogicPreferences", optionsFilename);
        }

        /// <summary>
        /// The folder is created only on request, so a caller can get the path without creating
        /// anything on disk.
        /// </summary>
        internal string GetDefaultImportExportDirectory(bool createIfNecessary)
        {
            if (createIfNecessary)
                Directory.CreateDirectory(optionsExportDirectory);

            return optionsExportDirectory;
        }

        internal string DefaultExportFilename
        {
            get { return defaultOptionsFilename; }
        }
        #endregion


        /// <summary>
        /// The set is built from the factory on first access, so Load, Save and SaveAs never work
        /// on a null set.
        /// </summary>
        internal T Options
        {
            get
            {
                if (options == null)
                {
                    options = defaultFactory();
                }
                return options;
            }
        }

        internal void Load()
        {
            Options.ReadFromInventor();
        }

        internal bool LoadFrom(string filePath)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (StreamReader reader = new StreamReader(filePath))
                {
                    // If an exception is thrown, the current set is kept. If the file holds
                    // something that is not a T, the field becomes null, and the next Options
                    // access falls back to a new factory default.
                    options = serializer.Deserialize(reader) as T;
                }
            }
            catch (Exception ex)
            {
                if (StandardAddInServer.Instance.Application.SilentOperation)
                {
                    return false;
                }
                ShowFileExceptionMessage(StringsA1.ErrorLoadingOptions, filePath, ex);
                return false;
            }
            return true;
        }

        internal void Save()
        {
            Options.WriteToInventor();
        }

        internal void SaveAs(string filePath)
        {
            try
            {
                string folder = Path.GetDirectoryName(filePath);
                if (folder != null)
                {
                    // Path.GetDirectoryName gives null for a root path, so the folder is created
                    // only when there is one. CreateDirectory does nothing if the folder already
                    // exists.
                    Directory.CreateDirectory(folder);
                }

                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    serializer.Serialize(writer, Options);
                }
            }
            catch (Exception ex)
            {
                ShowFileExceptionMessage(StringsA1.ErrorSavingOptions, filePath, ex);
            }
        }

        #region private methods

        void ShowFileExceptionMessage(string message, string filePath, Exception ex)
        {
            // The message is a format string whose {0} receives the file path. A blank line and
            // the exception text follow it.
            OurMessageBox.Show(
                String.Format(CultureInfo.CurrentCulture, message, filePath) + Environment.NewLine + Environment.NewLine + ex.Message,
                Titles.iLogic,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        #endregion
    }
}
