using Inventor;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>The host objects that the framework's classes share; set when the add-in server activates.</summary>
    public static class FwGlobalUtils
    {
        public static Inventor.Application InventorApplication { get; set; }

        public static CommandManager InventorCommandManager
        {
            get { return InventorApplication.CommandManager; }
        }
    }
}
