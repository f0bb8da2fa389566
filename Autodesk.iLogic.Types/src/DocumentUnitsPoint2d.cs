using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A sketch point whose coordinates are in the document's length units.
    /// </summary>
    public class DocumentUnitsPoint2d : DocumentUnits
    {
        public DocumentUnitsPoint2d(InventorServerObject app, UnitsOfMeasure unitsOfMeasure, double x, double y)
            : base(app, unitsOfMeasure)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
