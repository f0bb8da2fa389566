// Stand-in for the CAD host's API: a 4x4 transformation in database units (rows and columns from 1).
namespace Inventor
{
    public interface Matrix
    {
        double get_Cell(int Row, int Column);
        void TransformBy(Matrix Matrix);
        void SetToRotation(double Angle, Vector Axis, Point Center);
        void SetTranslation(Vector Translation, bool SetRotationToIdentity = false);
    }
}
