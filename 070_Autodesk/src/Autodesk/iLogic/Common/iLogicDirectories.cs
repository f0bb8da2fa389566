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
        public static string AddinPath => Path.GetDirectoryName(typeof(iLogicDirectories).Assembly.Location);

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
