/*
 * Option types for tool parameters: enums for object actions, placement, property kinds,
 * representation operations and types, standard views and script document types, plus string
 * constants for where to search for materials.
 */
using System.ComponentModel;

namespace Autodesk.Inventor.Mcp.Tools;

public enum ObjectActionType
{
    None,
    Select,
    Rename,
    Suppress,
    Visibility,
    ApplyAppearance
}

/// <summary>
/// String constants rather than an enum, so the values Document, Active and All pass as plain
/// strings.
/// </summary>
public static class MaterialSearchLocation
{
    public const string Document = "Document";
    public const string Active = "Active";
    public const string All = "All";
}

public enum PlacementPositionMode
{
    Origin,
    Interactive
}

public enum PropertyRequestType
{
    CustomDocumentProperty,
    InstanceProperty,
    StandardDocumentProperty
}

public enum RepresentationOperation
{
    Create,
    Activate,
    Delete,
    Rename,
    Edit,
}

public enum RepresentationType
{
    ModelState,
    PositionalRepresentation,
    DesignViewRepresentation,
    SheetMetalFlatPattern,
    iPartMember,
    iAssemblyMember,
    DrawingSheet,
}

/// <summary>
/// Each Description text can be read through reflection via DescriptionAttribute to describe the
/// view.
/// </summary>
public enum StandardViewType
{
    [Description("Front orthographic view")]
    Front,
    [Description("Back orthographic view")]
    Back,
    [Description("Left side orthographic view")]
    Left,
    [Description("Right side orthographic view")]
    Right,
    [Description("Top orthographic view")]
    Top,
    [Description("Bottom orthographic view")]
    Bottom,
    [Description("Isometric 3D view")]
    Isometric
}

public enum EScriptDocType
{
    ILOGIC,
    PYTHON,
    INVENTORAPI
};
