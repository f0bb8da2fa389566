// Stand-in for the CAD host's API: a browser folder object, with the members that the callers read.
namespace Inventor
{
    public interface BrowserFolder
    {
        BrowserNode BrowserNode { get; }
        bool AllowReorder { get; }
        string Name { get; }
    }
}
