// Stand-in for the CAD host's API: the definition of a browser node that shows a host object.
namespace Inventor
{
    public interface NativeBrowserNodeDefinition : BrowserNodeDefinition
    {
        object NativeObject { get; }
        stdole.IPictureDisp Icon { get; }
        stdole.IPictureDisp ExpandedIcon { get; }
    }
}
