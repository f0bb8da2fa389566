/*
 * Numbered subtypes for parts, assemblies, drawings and other documents, with zero meaning
 * Unknown.
 */
namespace Autodesk.Inventor.Mcp.Utilities;

public enum DocumentSubTypeEnum
{
    Unknown = 0,
    StandardPart = 1,
    SheetMetalPart = 2,
    StandardAssembly = 3,
    WeldmentAssembly = 4,
    Drawing = 5,
    DesignElement = 6,
    Presentation = 7,
}
