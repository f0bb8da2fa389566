// The product edition that the ribbon shows.
namespace Autodesk.Inventor.InvAIRLookResources.Editions
{
    public static class InvEditions
    {
    }
}
