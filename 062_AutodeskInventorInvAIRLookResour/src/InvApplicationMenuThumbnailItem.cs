// An item of the application menu shown with a thumbnail (a format of Save As / Export).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvApplicationMenuThumbnailItem : InvApplicationMenuItem
    {
    }
}
