// Stand-in for the CAD host's API: one property with its value.
namespace Inventor
{
    public class PropertyObject : Property
    {
        internal PropertyObject(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; set; }
        internal int PropId { get; set; }
        // The stand-in's iProperties hold values, not expressions.
        public string Expression => System.Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
