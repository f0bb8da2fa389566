// Stand-in for the CAD host's API: a 4x4 transformation made here (identity unless cells are given, row by row).
namespace Inventor
{
    public partial class MatrixObject : Matrix
    {
        private readonly double[,] m_cells = new double[4, 4];

        public MatrixObject(params double[] cells)
        {
            for (int k = 0; k < 16; k++)
                m_cells[k / 4, k % 4] = cells.Length == 16 ? cells[k] : (k % 5 == 0 ? 1.0 : 0.0);
        }

        public double get_Cell(int Row, int Column) => m_cells[Row - 1, Column - 1];

        public void SetTranslation(Vector Translation, bool SetRotationToIdentity = false)
        {
            if (SetRotationToIdentity)
                for (int k = 0; k < 9; k++)
                    m_cells[k / 3, k % 3] = k % 4 == 0 ? 1.0 : 0.0;
            m_cells[0, 3] = Translation.X;
            m_cells[1, 3] = Translation.Y;
            m_cells[2, 3] = Translation.Z;
        }

        /// <summary>
        /// This becomes Matrix × this: the transformation of this followed by that of Matrix.
        /// </summary>
        public void TransformBy(Matrix Matrix)
        {
            var product = new double[4, 4];
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                    for (int k = 0; k < 4; k++)
                        product[row, col] += Matrix.get_Cell(row + 1, k + 1) * m_cells[k, col];
            System.Array.Copy(product, m_cells, 16);
        }
    }
}
