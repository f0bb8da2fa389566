// The ribbon's "new command" highlight: whether it is on, the version that commands are compared with, and each command's versions.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class HighlightNewManager
    {
    }
}
