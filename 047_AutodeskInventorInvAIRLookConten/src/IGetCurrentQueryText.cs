/*
 * Lets a caller read the current query text and report command and AKN hit counts.
 */
namespace Autodesk.Inventor.InvAIRLookContent
{
    public interface IGetCurrentQueryText
    {
        string GetCurrentQueryText();
        void NotifyCommandResult(int numberOfHits);
        void NotifyAKNResult(int numberOfHits, AKNFacet[] bin);
    }
}
