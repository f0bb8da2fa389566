using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A point whose coordinates are in the document's length units.
    /// </summary>
    public class DocumentUnitsPoint : DocumentUnits
    {
        public DocumentUnitsPoint(InventorServerObject app, UnitsOfMeasure unitsOfMeasure, double x, double y, double z)
            : base(app, unitsOfMeasure)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// Takes the coordinates of a host point, which are in database units.
        /// </summary>
        public Point InDatabaseUnits
        {
            set
            {
                X = FromDatabaseUnits(value.X);
                Y = FromDatabaseUnits(value.Y);
                Z = FromDatabaseUnits(value.Z);
            }
        }
    }
}
