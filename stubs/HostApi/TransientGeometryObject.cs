// Stand-in for the CAD host's API: transient geometry: identity matrices, vectors and points.
namespace Inventor
{
    public class TransientGeometryObject : TransientGeometry
    {
        public Matrix CreateMatrix() => new MatrixObject();
        public Vector CreateVector(double XCoord = 0, double YCoord = 0, double ZCoord = 0) => new VectorObject(XCoord, YCoord, ZCoord);
        public Point CreatePoint(double XCoord = 0, double YCoord = 0, double ZCoord = 0) => new PointObject(XCoord, YCoord, ZCoord);
    }
}
