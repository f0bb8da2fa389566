// Stand-in for the CAD host's API: the units' names (the length units that the stand-in knows, by abbreviation)
// and a value with its units as text.
namespace Inventor
{
    public partial class UnitsOfMeasureObject
    {
        public UnitsTypeEnum AngleUnits { get; set; }
        private static readonly System.Collections.Generic.Dictionary<UnitsTypeEnum, string> Abbreviations = new System.Collections.Generic.Dictionary<UnitsTypeEnum, string>
        {
            { UnitsTypeEnum.kCentimeterLengthUnits, "cm" },
            { UnitsTypeEnum.kMillimeterLengthUnits, "mm" },
            { UnitsTypeEnum.kMeterLengthUnits, "m" },
            { UnitsTypeEnum.kInchLengthUnits, "in" },
            { UnitsTypeEnum.kFootLengthUnits, "ft" },
        };

        internal static string Abbreviation(UnitsTypeEnum type) => Abbreviations.TryGetValue(type, out string name) ? name : type.ToString();

        public string GetStringFromType(UnitsTypeEnum UnitsType) => Abbreviation(UnitsType);
        public string GetStringFromValue(double Value, object UnitsSpecifier) =>
            Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (UnitsSpecifier is UnitsTypeEnum type ? Abbreviation(type) : UnitsSpecifier);
        public UnitsTypeEnum GetTypeFromString(string UnitsString) =>
            System.Linq.Enumerable.FirstOrDefault(Abbreviations, a => a.Value == UnitsString).Value == UnitsString
                ? System.Linq.Enumerable.First(Abbreviations, a => a.Value == UnitsString).Key
                : throw new System.ArgumentException("Units not known to the host stand-in: " + UnitsString);
        public UnitsTypeEnum MassUnits { get; set; }
        public UnitsTypeEnum TimeUnits { get; set; }
    }
}
