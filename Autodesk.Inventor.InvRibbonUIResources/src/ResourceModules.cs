// The ribbon UI's shared resource dictionaries: strings, menus, the ribbon's context menu.
namespace Autodesk.Inventor.InvRibbonUIResources
{
    public static class ResourceModules
    {
    }
}
