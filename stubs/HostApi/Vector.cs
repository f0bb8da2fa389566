// Stand-in for the CAD host's API: a vector.
namespace Inventor
{
    public interface Vector
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
        void ScaleBy(double Scale);
    }
}
