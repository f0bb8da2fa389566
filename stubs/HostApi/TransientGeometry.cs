// Stand-in for the CAD host's API: makes points, vectors and matrices.
namespace Inventor
{
    public interface TransientGeometry
    {
        Matrix CreateMatrix();
        Vector CreateVector(double XCoord = 0, double YCoord = 0, double ZCoord = 0);
        Point CreatePoint(double XCoord = 0, double YCoord = 0, double ZCoord = 0);
    }
}
