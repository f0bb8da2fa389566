// Stand-in for the CAD host's API: one property with its value.
namespace Inventor
{
    public partial class PropertyObject : Property
    {
        internal PropertyObject(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; set; }
        public int PropId { get; internal set; }
    }
}
