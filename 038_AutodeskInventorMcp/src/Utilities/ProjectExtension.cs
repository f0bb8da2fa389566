using Autodesk.Inventor.McpFramework;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Finds a design project of the host by its file (no file: the active project). Runs on the host thread.</summary>
internal static class ProjectExtension
{
    public static DesignProject? FileName2Project(string? projectFilePath)
    {
        var manager = InventorContext.InventorApplication.DesignProjectManager;
        if (string.IsNullOrEmpty(projectFilePath))
        {
            return manager.ActiveDesignProject;
        }
        foreach (DesignProject project in manager.DesignProjects)
        {
            if (string.Equals(project.FullFileName, projectFilePath, StringComparison.OrdinalIgnoreCase))
            {
                return project;
            }
        }
        return null;
    }
}
