/*
 * Implements the set_view tool. Inside InventorContext.Invoke it resolves the target document
 * through DocumentScope, rejects drawings, maps the requested StandardViewType to an Inventor view
 * orientation, and applies that orientation to the camera of the document's first view. Every
 * outcome is returned as a Result<ViewOperation>. Exceptions raised inside the call are logged and
 * returned as failures rather than thrown to the caller.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Autodesk.Inventor;
using Autodesk.Inventor.McpFramework;
using System.Text.Json.Serialization;
using System;
using Autodesk.Inventor.McpFramework.Utilities;
namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Model Context Protocol (MCP) tools for changing the camera view of an Inventor document.
/// Provides functionality to switch a part, assembly, presentation or iFeature document to a standard view.
/// </summary>
[McpServerToolType]
internal sealed class ViewTools
{
    /// <summary>
    /// Idempotent holds because applying the same orientation twice leaves the camera in the same
    /// state.
    /// </summary>
    [McpServerTool(Name = "set_view", Destructive = false, Idempotent = true, OpenWorld = false), Description(
        "Sets the camera to a standard orthographic or isometric view in Inventor.\r\n\r\n" +
        "SUPPORTED VIEWS:\r\n" +
        "• Front - Front orthographic view\r\n" +
        "• Back - Back orthographic view  \r\n" +
        "• Left - Left side orthographic view\r\n" +
        "• Right - Right side orthographic view\r\n" +
        "• Top - Top orthographic view\r\n" +
        "• Bottom - Bottom orthographic view\r\n" +
        "• Isometric - Isometric 3D view\r\n\r\n" +
        "USAGE:\r\n" +
        "This tool works in part (.ipt), assembly (.iam), presentation (.ipn), and iFeature (.ide) documents only. " +
        "It does NOT work on drawing documents (.idw/.dwg) because drawings are 2D and do not have 3D camera orientation. " +
        "The view change is applied to the specified document window. " +
        "Optionally specify a Model State name to activate before setting the view.\r\n\r\n" +
        "EXAMPLES:\r\n" +
        "• set_view(viewType: StandardViewType.Top, document: { filePathOrName: \"C:\\Parts\\part.ipt\" }) - Switch to top view of document\r\n" +
        "• set_view(viewType: StandardViewType.Isometric, document: { filePathOrName: \"C:\\Assemblies\\assembly.iam\" }) - Switch to isometric view of document\r\n" +
        "• set_view(viewType: StandardViewType.Front, document: { filePathOrName: \"C:\\Parts\\part.ipt\" }) - Switch to front view of document\r\n" +
        "• set_view(viewType: StandardViewType.Top, document: { filePathOrName: \"C:\\Parts\\part.ipt\", modelStateOrMemberName: \"State1\" }) - Switch to top view of document and Model State")]
    public static Result<ViewOperation> SetView(
        [Description("The desired standard view type")] StandardViewType viewType,
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")] DocumentScope? document = null)
    {
        // The entire body runs inside InventorContext.Invoke, which supplies the Inventor
        // application object and returns the lambda's result.
        return InventorContext.Invoke(invApp =>
        {
            // The result is created before any checks, so the invalid-view branch can still return
            // the requested view name.
            var result = new ViewOperation
            {
                ViewName = viewType.ToString()
            };

            try
            {
                // A null document means resolution failed, and resolveError is passed through
                // unchanged as the failure message; the third output is not needed here.
                var doc = DocumentScope.Resolve(document, out var resolveError, out _);
                if (doc is null)
                {
                    return new Result<ViewOperation> { Success = false, Message = resolveError, Data = null };
                }

                // Drawings are rejected before the view type is mapped, so a drawing target fails
                // with this message even when the view type itself is valid.
                if (doc.DocumentType == global::Inventor.DocumentTypeEnum.kDrawingDocumentObject)
                {
                    return new Result<ViewOperation>
                    {
                        Success = false,
                        Message = "Drawing documents (.idw/.dwg) do not support 3D view orientation. This tool only works with part, assembly, presentation, and iFeature documents.",
                        Data = null
                    };
                }

                // DocumentType is recorded only after the drawing check passes, so it always names
                // a part, assembly, presentation or iFeature document type.
                result.DocumentType = doc.DocumentType.ToString();

                global::Inventor.ViewOrientationTypeEnum orientationType;
                switch (viewType)
                {
                    case StandardViewType.Front:
                        orientationType = global::Inventor.ViewOrientationTypeEnum.kFrontViewOrientation;
                        break;
                    case StandardViewType.Back:
                        orientationType = global::Inventor.ViewOrientationTypeEnum.kBackViewOrientation;
                        break;
                    case StandardViewType.Left:
                        orientationType = global::Inventor.ViewOrientationTypeEnum.kLeftViewOrientation;
                        break;
                    case StandardViewType.Right:
                        orientationType = global::Inventor.ViewOrientationTypeEnum.kRightViewOrientation;
                        break;
                    case StandardViewType.Top:
                        orientationType = global::Inventor.ViewOrientationTypeEnum.kTopViewOrientation;
                        break;
                    case StandardViewType.Bottom:
                        orientationType = global::Inventor.ViewOrientationTypeEnum.kBottomViewOrientation;
                        break;
                    case StandardViewType.Isometric:
                        // Isometric always means the top-right isometric orientation; no other
                        // isometric corner can be requested.
                        orientationType = global::Inventor.ViewOrientationTypeEnum.kIsoTopRightViewOrientation;
                        break;
                    // Catches any value not listed above, such as an integer cast to
                    // StandardViewType, and returns the partly filled result with only ViewName
                    // set.
                    default:
                        return new Result<ViewOperation>
                        {
                            Success = false,
                            Message = $"Invalid view type: '{viewType}'",
                            Data = result
                        };
                }

                // The camera is taken from the first view of the resolved doc, so the change
                // applies to that document's window.
                var camera = doc.Views[1].Camera;
                // Setting the orientation type alone does not redraw the view; Apply commits the
                // new camera to the view. Views is a 1-based COM collection, so a document without
                // an open view throws here and lands in the catch.
                camera.ViewOrientationType = orientationType;
                camera.Apply();

                // Details records the orientation enum name, but Details is marked JsonIgnore, so
                // this value does not appear in the serialized output.
                result.Details["viewOrientation"] = orientationType.ToString();

                var logger = LoggerService.Get("ViewTools");
                // The log entry is written only after Apply returns, so it records a view change
                // that was actually applied.
                logger.LogInformation("Set view to {ViewType} ({ViewOrientation}) in {DocumentType}",
                    viewType, orientationType, result.DocumentType);

                return new Result<ViewOperation>
                {
                    Success = true,
                    Message = $"View set to {viewType}",
                    Data = result
                };
            }
            catch (Exception ex)
            {
                // Data is null on this path even though result may already hold a view name and
                // document type.
                var message = "Exception while setting view: " + ex.Message;
                var logger = LoggerService.Get("ViewTools");
                logger.LogError(ex, message);
                return new Result<ViewOperation> { Success = false, Message = message, Data = null };
            }
        });
    }
}
