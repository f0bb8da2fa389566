using System;
using System.IO;

namespace Autodesk.iLogic.Common
{
    /// <summary>
    /// The folders of the iLogic add-in and of the host program.
    /// </summary>
    public static class iLogicDirectories
    {
        /// <summary>
        /// The add-in's folder: the one that holds the iLogic assemblies.
        /// </summary>
        public static string AddinPath
        {
            get => s_addinPath ?? DefaultAddinPath;
            set => s_addinPath = GetExplicitAddinPath(value);
        }

        private static string s_addinPath;

        /// <summary>
        /// The folder the add-in's assemblies are in, which is the add-in folder unless the options name another.
        /// </summary>
        public static string DefaultAddinPath => Path.GetDirectoryName(typeof(iLogicDirectories).Assembly.Location);

        /// <summary>
        /// The folder that a setting names (relative to the default one), or the default one for an empty setting.
        /// </summary>
        public static string GetExplicitAddinPath(string addinPath) =>
            string.IsNullOrEmpty(addinPath) ? DefaultAddinPath : Path.GetFullPath(Path.Combine(DefaultAddinPath, addinPath));

        /// <summary>
        /// The folder of the add-in's own files: its assemblies' folder.
        /// </summary>
        public static string BinPath => DefaultAddinPath;

        /// <summary>
        /// The files in the host's language: a folder named by the host's language code beside the add-in's files.
        /// </summary>
        public static string GetLanguagePackPath(Inventor.Application application) => Path.Combine(BinPath, application.LanguageCode);

        /// <summary>
        /// The host program's folder: the application base of the process.
        /// </summary>
        public static string InventorPath => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The iLogic help: the Help folder beside the add-in, which the host's help viewer opens topics from.
        /// </summary>
        public static string HelpPath => Path.Combine(AddinPath, "Help");
    }
}
