// Stand-in for the CAD host's API: what the MCP tools read and change of UnitsOfMeasureObject.
namespace Inventor
{
    public partial class UnitsOfMeasureObject
    {
        public UnitsTypeEnum AngleUnits { get; set; }
        public string GetStringFromType(UnitsTypeEnum UnitsType) => throw new System.NotSupportedException("GetStringFromType: the host stand-in does not do this.");
        public string GetStringFromValue(double Value, object UnitsSpecifier) => throw new System.NotSupportedException("GetStringFromValue: the host stand-in does not do this.");
        public UnitsTypeEnum GetTypeFromString(string UnitsString) => throw new System.NotSupportedException("GetTypeFromString: the host stand-in does not do this.");
        public UnitsTypeEnum MassUnits { get; set; }
        public UnitsTypeEnum TimeUnits { get; set; }
    }
}
