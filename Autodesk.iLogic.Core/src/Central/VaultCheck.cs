namespace Autodesk.iLogic.Core
{
    using Inventor;

    /// <summary>Whether the active project is a vault project (its files are checked out of the data-management server).</summary>
    public static class VaultCheck
    {
        public static bool ProjectIsVault(InventorServerObject server)
        {
            DesignProject project = ((Application)server).DesignProjectManager.ActiveDesignProject;
            return project != null && project.ProjectType == MultiUserModeEnum.kVaultMode;
        }
    }
}
