// Stand-in for the CAD host's API: a document's other units and display precisions, as set.
namespace Inventor
{
    public partial class UnitsOfMeasureObject
    {
        public int AngleDisplayPrecision { get; set; }
        public UnitsTypeEnum AngleUnits { get; set; }
        public int LengthDisplayPrecision { get; set; }
        public UnitsTypeEnum MassUnits { get; set; }
        public UnitsTypeEnum TimeUnits { get; set; }
    }
}
