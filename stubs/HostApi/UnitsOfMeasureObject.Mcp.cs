// Stand-in for the CAD host's API: the units' names (the length units that the stand-in knows, by abbreviation)
// and a value with its units as text.
namespace Inventor
{
    public partial class UnitsOfMeasureObject
    {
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
        /// <summary>The length units of an abbreviation ("mm", "cm", "m", "in", "ft").</summary>
        internal static bool TryGetLengthUnits(string abbreviation, out UnitsTypeEnum type)
        {
            foreach (var pair in Abbreviations)
            {
                if (pair.Value == abbreviation)
                {
                    type = pair.Key;
                    return true;
                }
            }
            type = default;
            return false;
        }

        public UnitsTypeEnum GetTypeFromString(string UnitsString) =>
            TryGetLengthUnits(UnitsString, out UnitsTypeEnum type) ? type : throw new System.ArgumentException("Units not known to the host stand-in: " + UnitsString);
    }
}
