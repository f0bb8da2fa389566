/*
 * Serves as the module's entry point: Initialize constructs the DockUI factory, whose constructor
 * registers it with the IPC layer, and always returns true.
 */
namespace Autodesk.Inventor.InvDockUI
{
    public static class ModuleInterface
    {
        public static bool Initialize()
        {
            new InvDockUIFactory();
            return true;
        }
    }
}
