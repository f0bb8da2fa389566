// One facet (bin) of an online help search, with its hit count.
namespace Autodesk.Inventor.InvAIRLookContent
{
    public class AKNFacet
    {
    }
}
