// Stand-in for the CAD host's API: one parameter with its value.
namespace Inventor
{
    public partial class ParameterObject : Parameter
    {
        internal ParameterObject(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public object Value { get; set; }
        public string Units { get; internal set; } = "mm";
        public ParameterTypeEnum ParameterType { get; internal set; } = ParameterTypeEnum.kUserParameter;
        public string Expression { get => System.Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture) + " " + Units; set => Value = double.Parse(value.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture); }
        public bool IsKey { get; set; }
        public bool ExposedAsProperty { get; set; }
        public string Comment { get; set; } = "";
    }
}
