// Stand-in for the CAD host's API: makes free-standing matrices, vectors and points (plain values).
namespace Inventor
{
    public class TransientGeometryObject : TransientGeometry
    {
        public Matrix CreateMatrix() => new MatrixObject();
        public Vector CreateVector(double XCoord = 0, double YCoord = 0, double ZCoord = 0) => new VectorObject(XCoord, YCoord, ZCoord);
        public Point CreatePoint(double XCoord = 0, double YCoord = 0, double ZCoord = 0) => new PointObject(XCoord, YCoord, ZCoord);
    }
}
