// An item of the host's application menu: a file type of File New, with its type key.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvApplicationMenuItem : Autodesk.Windows.ApplicationMenuItem
    {
        public string TypeKey { get; set; }

        public int MaxDescriptionLines { get; set; }
    }
}
