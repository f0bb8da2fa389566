/*
 * Two utility actions: one carries clipboard Text, the other carries no data.
 */
namespace Autodesk.Inventor.UiaModel
{
    public class ActionClipboard : ActionUtility
    {
        public string Text { get; set; }
    }

    public class ActionLaunchStandaloneApp : ActionUtility
    {
    }
}
