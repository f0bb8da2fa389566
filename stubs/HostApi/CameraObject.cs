// Stand-in for the CAD host's API: the camera of a view: an orientation is set, then applied to the document's view
// (kept with the document); nothing is drawn, so it saves no picture.
namespace Inventor
{
    public class CameraObject : Camera
    {
        private readonly DocumentObject m_document;

        internal CameraObject(DocumentObject document)
        {
            m_document = document;
            ViewOrientationType = document.ViewOrientation;
        }

        public ViewOrientationTypeEnum ViewOrientationType { get; set; }

        /// <summary>The orientation that the document's view shows: the one set when Apply was last called.</summary>
        public ViewOrientationTypeEnum AppliedOrientation => m_document.ViewOrientation;

        public void Apply() => m_document.ViewOrientation = ViewOrientationType;

        public void SaveAsBitmapWithOptions(string FullFileName, int Width, int Height, NameValueMap Options) =>
            throw new System.NotSupportedException("The host stand-in renders nothing: no picture of the view can be saved.");
    }
}
