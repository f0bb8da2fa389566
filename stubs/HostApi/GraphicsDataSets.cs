// Stand-in for the CAD host's API: the data sets of client graphics.
namespace Inventor
{
    public interface GraphicsDataSets
    {
    }
}
