// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): facts about the host build; this host is no turbo build unless a test sets it.
namespace Autodesk.Inventor.WebBrowser
{
    public static class Util
    {
        public static bool IsTurboBuild { get; set; }
    }
}
