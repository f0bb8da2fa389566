// Stand-in for the ribbon control library: what a new command button is created with.
namespace Autodesk.Windows
{
    public class RibbonCommandButtonCreationArgs
    {
    }
}
