// Stand-in for the CAD host's API: the DWG blocks placed on a sheet.
namespace Inventor
{
    public interface AutoCADBlocks : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
