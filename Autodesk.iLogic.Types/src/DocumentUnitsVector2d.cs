using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A sketch vector whose components are in the document's length units.
    /// </summary>
    public class DocumentUnitsVector2d : DocumentUnits
    {
        public DocumentUnitsVector2d(InventorServerObject app, UnitsOfMeasure unitsOfMeasure, double x, double y)
            : base(app, unitsOfMeasure)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
