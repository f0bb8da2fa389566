// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary): the shell object; CreateShortcut gives a shortcut that the caller casts to its own shortcut interface.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string PathLink) => new WshShortcut(PathLink).GetTransparentProxy();
    }
}
