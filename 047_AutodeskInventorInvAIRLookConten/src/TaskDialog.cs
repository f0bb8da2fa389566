// What the UI's task dialogs share: the window icon the host gives them.
namespace Autodesk.Inventor.InvAIRLookContent
{
    public static class TaskDialog
    {
        public static System.Drawing.Icon DefaultWindowIcon { get; set; }
    }
}
