/*
 * Holds one command's internal name and whether it has been launched; the two static names are the
 * XML attribute names used for saving and loading.
 */
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class HighlightNewCmdState
    {
        public static string InternalNamePropertyName = "InternalName";
        public static string IsLaunchedPropertyName = "IsLaunched";
        public string InternalName { get; set; } = string.Empty;
        public HighlightNewCmdState(string internalName)
        {
            InternalName = internalName;            
        }

        public bool IsLaunched { get; set; }
    }
}
