// Stand-in for the CAD host's API: one parameter with its value.
namespace Inventor
{
    public class ParameterObject : Parameter
    {
        internal ParameterObject(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; set; }
    }
}
