// One online help search hit.
namespace Autodesk.Inventor.InvAIRLookContent
{
    public class AKNItem
    {
    }
}
