using System;
using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A 4x4 transformation whose translation is in the document's length units. The first three
    /// columns are the axes, the fourth the origin; it starts as the identity.
    /// </summary>
    public class DocumentUnitsMatrix : DocumentUnits
    {
        private double[,] m_cells = new double[4, 4];

        public DocumentUnitsMatrix(InventorServerObject app, UnitsOfMeasure unitsOfMeasure)
            : base(app, unitsOfMeasure)
        {
            for (int k = 0; k < 4; k++)
                m_cells[k, k] = 1.0;
        }

        /// <summary>
        /// Takes the cells row by row.
        /// </summary>
        public DocumentUnitsMatrix(InventorServerObject app, UnitsOfMeasure unitsOfMeasure, double[] cells)
            : base(app, unitsOfMeasure)
        {
            for (int k = 0; k < 16; k++)
                m_cells[k / 4, k % 4] = cells[k];
        }

        /// <summary>
        /// The cell at a row and a column, both counted from 1.
        /// </summary>
        public double Cell(int row, int column)
        {
            return m_cells[row - 1, column - 1];
        }

        public void SetCoordinateSystem(DocumentUnitsPoint origin, DocumentUnitsVector xAxis, DocumentUnitsVector yAxis, DocumentUnitsVector zAxis)
        {
            SetColumn(0, xAxis.X, xAxis.Y, xAxis.Z);
            SetColumn(1, yAxis.X, yAxis.Y, yAxis.Z);
            SetColumn(2, zAxis.X, zAxis.Y, zAxis.Z);
            SetColumn(3, origin.X, origin.Y, origin.Z);
            m_cells[3, 0] = m_cells[3, 1] = m_cells[3, 2] = 0.0;
            m_cells[3, 3] = 1.0;
        }

        /// <summary>
        /// Makes the matrix a rotation by angle (radians) about the axis through center.
        /// </summary>
        public void SetToRotation(double angle, DocumentUnitsVector axis, DocumentUnitsPoint center)
        {
            DocumentUnitsVector u = axis.Copy();
            u.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1.0 - c;
            double[,] r =
            {
                { t * u.X * u.X + c, t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y },
                { t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z - s * u.X },
                { t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c },
            };
            double[] p = { center.X, center.Y, center.Z };
            m_cells = new double[4, 4];
            for (int row = 0; row < 3; row++)
            {
                double moved = 0.0;
                for (int col = 0; col < 3; col++)
                {
                    m_cells[row, col] = r[row, col];
                    moved += r[row, col] * p[col];
                }
                m_cells[row, 3] = p[row] - moved;
            }
            m_cells[3, 3] = 1.0;
        }

        /// <summary>
        /// Replaces this matrix by other x this.
        /// </summary>
        public void PreMultiplyBy(DocumentUnitsMatrix other)
        {
            var product = new double[4, 4];
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                    for (int k = 0; k < 4; k++)
                        product[row, col] += other.m_cells[row, k] * m_cells[k, col];
            m_cells = product;
        }

        /// <summary>
        /// Sets the translation to the vector, or adds the vector to it when relative.
        /// </summary>
        public void SetTranslation(DocumentUnitsVector translation, bool relative)
        {
            double[] v = { translation.X, translation.Y, translation.Z };
            for (int row = 0; row < 3; row++)
                m_cells[row, 3] = (relative ? m_cells[row, 3] : 0.0) + v[row];
        }

        /// <summary>
        /// Takes a host matrix, whose translation is in database units.
        /// </summary>
        public Matrix InDatabaseUnits
        {
            set
            {
                for (int row = 0; row < 4; row++)
                    for (int col = 0; col < 4; col++)
                        m_cells[row, col] = value.get_Cell(row + 1, col + 1);
                for (int row = 0; row < 3; row++)
                    m_cells[row, 3] = FromDatabaseUnits(m_cells[row, 3]);
            }
        }

        private void SetColumn(int col, double x, double y, double z)
        {
            m_cells[0, col] = x;
            m_cells[1, col] = y;
            m_cells[2, col] = z;
        }
    }
}
