// Stand-in for the CAD host's API: transient geometry: an identity matrix.
namespace Inventor
{
    public class TransientGeometryObject : TransientGeometry
    {
        public Matrix CreateMatrix() => new MatrixObject();
    }
}
