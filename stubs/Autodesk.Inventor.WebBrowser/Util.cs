// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): facts about the host build; this
// host is no turbo build.
namespace Autodesk.Inventor.WebBrowser
{
    public static class Util
    {
        public static bool IsTurboBuild => false;
    }
}
