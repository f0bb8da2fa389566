/*
 * Holds one browser search result: its result type and a TwoDimArray highlight position, both
 * settable without validation.
 */
namespace Autodesk.Inventor.UIModel.Browser
{
    internal class InvBrowserSearchResult
    {
        public InvBrowserSearchResultType ResultType { get; set; }

        private TwoDimArray _highlightPosition;
        public TwoDimArray HighlightPosition
        {
            get { return _highlightPosition; }
            set { _highlightPosition = value; }
        }
    }
}
