// Stand-in for the CAD host's API: the view that shows one open document.
namespace Inventor
{
    public partial class ViewObject : View
    {
        internal ViewObject(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        // Nothing is drawn here, so there is nothing to redraw.
        public void Update()
        {
        }

        // The stand-in's views are 800 by 600 at the screen's origin.
        public int Top => 0;
        public int Left => 0;
        public int Height { get; set; } = 600;
        public int Width { get; set; } = 800;
        public WindowsSizeEnum WindowState { get; set; } = WindowsSizeEnum.kNormalWindow;

        /// <summary>No renderer runs here: the picture is blank, of the size asked for.</summary>
        public void SaveAsBitmapWithOptions(string FileName, int Width, int Height, NameValueMap Options)
        {
            using (var bitmap = new System.Drawing.Bitmap(Width, Height))
            {
                bitmap.Save(FileName, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }
}
