// Stand-in for the CAD host's API: a user coordinate system made here; its transformation is handed out as a copy.
namespace Inventor
{
    public partial class UserCoordinateSystemObject : UserCoordinateSystem
    {
        private readonly Matrix m_transformation;

        internal UserCoordinateSystemObject(Matrix transformation)
        {
            m_transformation = transformation;
        }

        public Matrix Transformation
        {
            get
            {
                var cells = new double[16];
                for (int k = 0; k < 16; k++)
                    cells[k] = m_transformation.get_Cell(k / 4 + 1, k % 4 + 1);
                return new MatrixObject(cells);
            }
        }
    }
}
