// Stand-in for the CAD host's API: the length units (database length is the centimetre).
namespace Inventor
{
    public enum UnitsTypeEnum
    {
        kDatabaseLengthUnits = 11277,
        kCentimeterLengthUnits = 11268,
        kMillimeterLengthUnits = 11269,
        kMeterLengthUnits = 11270,
        kInchLengthUnits = 11272,
        kFootLengthUnits = 11273,
        kMicronLengthUnits = 11290,
        kYardLengthUnits = 11291,
        kMileLengthUnits = 11292,
        kNauticalMileLengthUnits = 11293,
        kMilLengthUnits = 11294,
        kBooleanUnits,
    }
}
