// Stand-in for the CAD host's API: a document's units and the conversion between units.
namespace Inventor
{
    public interface UnitsOfMeasure
    {
        UnitsTypeEnum LengthUnits { get; set; }
        double ConvertUnits(double Value, UnitsTypeEnum InputUnits, UnitsTypeEnum OutputUnits);
        int AngleDisplayPrecision { get; set; }
        UnitsTypeEnum AngleUnits { get; set; }
        int LengthDisplayPrecision { get; set; }
        UnitsTypeEnum MassUnits { get; set; }
        UnitsTypeEnum TimeUnits { get; set; }
        string GetStringFromType(UnitsTypeEnum UnitsType);
        UnitsTypeEnum GetTypeFromString(string UnitsString);
        string GetStringFromValue(double Value, object UnitsSpecifier);
    }
}
