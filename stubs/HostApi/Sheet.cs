// Stand-in for the CAD host's API: a sheet of a drawing.
namespace Inventor
{
    public interface Sheet
    {
        double Width { get; }
    }
}
