using System;
using System.IO;
using Inventor;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// The host's projects: whether one is the default project, and whether a document lies in the active one.
    /// </summary>
    public static class InventorProject
    {
        /// <summary>
        /// The default project is the one with no file of its own or the file named Default.ipj.
        /// </summary>
        public static bool ProjectIsDefault(DesignProject project) =>
            string.IsNullOrEmpty(project.FullFileName) || string.Equals(Path.GetFileName(project.FullFileName), "Default.ipj", StringComparison.OrdinalIgnoreCase);

        public static bool CurrentProjectIsDefault(InventorServer server) => ProjectIsDefault(server.DesignProjectManager.ActiveDesignProject);

        /// <summary>
        /// The document's file is under the active project's workspace.
        /// </summary>
        public static bool IsInCurrentProject(Document doc)
        {
            string workspace = doc.Parent.FileLocations.Workspace;
            return workspace.Length > 0 && doc.FullFileName.StartsWith(workspace.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
