// Stand-in for the CAD host's API: what the MCP tools read of a document: its selection, its
// view orientation, an update; no browser panes, no sub type; no interests.
namespace Inventor
{
    public partial class DocumentObject
    {

        // No add-in keeps data packages in the stand-in's documents.
        public DocumentInterests DocumentInterests => new DocumentInterestsObject();

        /// <summary>The orientation of the document's view (set through its camera).</summary>
        internal ViewOrientationTypeEnum ViewOrientation = ViewOrientationTypeEnum.kIsoTopRightViewOrientation;

        public void Update2(bool AcceptErrorsAndContinue = false) => Update();
    }
}
