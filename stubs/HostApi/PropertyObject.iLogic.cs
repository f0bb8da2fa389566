// Stand-in for the CAD host's API: a property's expression (its value as text: the stand-in's properties hold no
// formulas).
namespace Inventor
{
    public partial class PropertyObject
    {
        public string Expression => System.Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
