// Stand-in for the CAD host's API: a window that shows a document.
namespace Inventor
{
    public interface View
    {
        Document Document { get; }
        int Top { get; }
        int Left { get; }
        int Height { get; set; }
        int Width { get; set; }
        WindowsSizeEnum WindowState { get; set; }
        void SaveAsBitmapWithOptions(string FileName, int Width, int Height, NameValueMap Options);
        Camera Camera { get; }
        void Update();
    }
}
