// Stand-in for the CAD host's API: a document's units and the conversion between units.
namespace Inventor
{
    public interface UnitsOfMeasure
    {
        UnitsTypeEnum LengthUnits { get; set; }
        double ConvertUnits(double Value, UnitsTypeEnum InputUnits, UnitsTypeEnum OutputUnits);
        UnitsTypeEnum GetTypeFromString(string UnitsString);
    }
}
