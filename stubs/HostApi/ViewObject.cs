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
    }
}
