// Stand-in for the CAD host's API: one parameter with its value (a length in centimetres, the database unit), its
// units ("mm", "ul", "Text", "Boolean", ...) and its kind; a new value is reported to the document's parameters.
namespace Inventor
{
    public partial class ParameterObject : Parameter, UserParameter
    {
        private object m_value;

        internal ParameterObject(string name, object value)
        {
            Name = name;
            m_value = value;
        }

        internal ParametersObject Owner { get; set; }

        public string Name { get; set; }
        public object Value
        {
            get => m_value;
            set
            {
                bool changed = !Equals(m_value, value);
                m_value = value;
                if (changed)
                {
                    Owner?.OnChanged(this);
                }
            }
        }
        public string Units { get; internal set; } = "mm";
        public ParameterTypeEnum ParameterType { get; internal set; } = ParameterTypeEnum.kUserParameter;
        /// <summary>The value in its display units (a length is kept in centimetres); a typed unit overrides the parameter's.</summary>
        public string Expression
        {
            get => System.Convert.ToString(UnitsOfMeasureObject.TryGetLengthUnits(Units, out UnitsTypeEnum type)
                ? new UnitsOfMeasureObject().ConvertUnits(_Value, UnitsTypeEnum.kDatabaseLengthUnits, type) : Value, System.Globalization.CultureInfo.InvariantCulture) + " " + Units;
            set => Value = UserParametersObject.ParseValue(value, Units, out _);
        }
        private ExpressionListObject m_expressionList;
        public ExpressionList ExpressionList => m_expressionList ?? (m_expressionList = new ExpressionListObject(this));
        public bool IsKey { get; set; }
        public bool ExposedAsProperty { get; set; }
        public string Comment { get; set; } = "";
        // None of the stand-in's parameters is driven by another.
        public ObjectCollection DrivenBy => new ObjectCollectionObject();
        /// <summary>The value as a number.</summary>
        public double _Value => System.Convert.ToDouble(Value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
