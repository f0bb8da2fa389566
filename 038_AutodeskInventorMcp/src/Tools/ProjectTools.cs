/*
 * Looks up an Inventor design project, either the active one or one named by file path, can
 * activate it, and returns its details in a Result. All the work runs inside the lambda given to
 * InventorContext.Invoke. Failures come back as a Result with Success false and a message instead
 * of a thrown exception: a project that is not found, a failed activation, or any other exception.
 * Activation errors get their own catch so that their message names the activation step.
 */
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System;
using System.ComponentModel;

namespace Autodesk.Inventor.Mcp.Tools
{
    [McpServerToolType]
    internal sealed class ProjectTools
    {
        [McpServerTool(Name = "get_project_info",  Destructive = false, Idempotent = true, OpenWorld = false), Description("Get information about the active Inventor project, or one specified by file path. Optionally activate the project if it is not already active. Note: Activating a project requires all documents to be closed in Inventor.")]
        public static Result<ProjectInfo> GetProjectInfo(
            [Description("The full path to the Inventor project. If empty, returns information about the active project. Can query information about any project by file path, whether it is currently active or not.")]
            string projectFilePath = "",
            [Description("If true, activates the project if it is not already active. This requires all documents to be closed in Inventor. Defaults to false.")]
            bool activate = false)
        {
            return InventorContext.Invoke(InvApp =>
            {
                try
                {
                    // The path is passed through as given. The message chosen below treats an
                    // empty path as a request for the active project.
                    var project = ProjectExtension.FileName2Project(projectFilePath);
                    
                    if (project == null)
                    {
                        var message = string.IsNullOrEmpty(projectFilePath) 
                            ? "No active project found" 
                            : $"Project not found: {projectFilePath}";
                        
                        return new Result<ProjectInfo>
                        {
                            Success = false,
                            Message = message,
                            Data = null
                        };
                    }

                    // Activation runs only when it is asked for and the project is not already the
                    // active one. Asking to activate the current project therefore skips Activate
                    // and the closed-documents requirement.
                    if (activate && project != InvApp.DesignProjectManager.ActiveDesignProject)
                    {
                        try {
                            project.Activate(true);
                        }   catch ( Exception ex ) {
                            // Activation failure is logged and returned as a failed Result.
                            var msg = $"Failed to activate project: {ex.Message}";
                            // The error is logged under the same "ProjectTools" category as the
                            // outer catch. The early return then skips building the project info.
                            LoggerService.Get("ProjectTools").LogError(ex, msg);
                            return new Result<ProjectInfo>
                            {
                                Success = false,
                                Message = msg,
                                Data = null
                            };
                        }
                    }

                    var projectInfo = ObjectInfoUtil.CreateProjectInfo(InvApp, project);

                    return new Result<ProjectInfo>
                    {
                        Success = true,
                        Message = "Success",
                        Data = projectInfo
                    };
                }
                catch (Exception ex)
                {
                    // The outer catch covers the lookup and the info building. Activation
                    // exceptions never reach it, because the inner catch returns first.
                    var errorMessage = $"Exception while getting project info: {ex.Message}";
                    LoggerService.Get("ProjectTools").LogError(ex, errorMessage);
                    return new Result<ProjectInfo>
                    {
                        Success = false,
                        Message = errorMessage,
                        Data = null
                    };
                }
            });
        }
    }
}
