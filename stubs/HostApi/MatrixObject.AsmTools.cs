// Stand-in for the CAD host's API: a matrix set to a rotation about an axis through a point.
namespace Inventor
{
    using System;

    public partial class MatrixObject
    {
        /// <summary>A rotation by Angle (radians) about Axis through Center: R, with translation Center - R·Center.</summary>
        public void SetToRotation(double Angle, Vector Axis, Point Center)
        {
            double length = Math.Sqrt(Axis.X * Axis.X + Axis.Y * Axis.Y + Axis.Z * Axis.Z);
            double[] u = { Axis.X / length, Axis.Y / length, Axis.Z / length };
            double[] c = { Center.X, Center.Y, Center.Z };
            double cos = Math.Cos(Angle), sin = Math.Sin(Angle);
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    double cross = row == col ? 0 : (((col - row + 3) % 3 == 1 ? -1 : 1) * u[3 - row - col]);
                    m_cells[row, col] = (row == col ? cos : 0) + (1 - cos) * u[row] * u[col] + sin * cross;
                }
            }
            for (int row = 0; row < 3; row++)
            {
                m_cells[row, 3] = c[row] - (m_cells[row, 0] * c[0] + m_cells[row, 1] * c[1] + m_cells[row, 2] * c[2]);
                m_cells[3, row] = 0;
            }
            m_cells[3, 3] = 1;
        }
    }
}
