using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// The base of the values in a document's units: it keeps the server and the document's units
    /// and converts lengths from database units to them.
    /// </summary>
    public abstract class DocumentUnits
    {
        protected DocumentUnits(InventorServerObject app, UnitsOfMeasure unitsOfMeasure)
        {
            Application = app;
            UnitsOfMeasure = unitsOfMeasure;
        }

        public InventorServerObject Application { get; }

        public UnitsOfMeasure UnitsOfMeasure { get; }

        protected double FromDatabaseUnits(double length)
        {
            return UnitsOfMeasure.ConvertUnits(length, UnitsTypeEnum.kDatabaseLengthUnits, UnitsOfMeasure.LengthUnits);
        }
    }
}
