// Stand-in for the CAD host's API: the user parameters among a document's parameters; added by value, or by an
// expression that is a number with an optional unit (a length in centimetres, the database unit), anything else refused.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class UserParametersObject : UserParameters
    {
        private static readonly Regex NumberWithUnit = new Regex(@"^\s*([-+]?(?:\d+\.?\d*|\.\d+)(?:[eE][-+]?\d+)?)\s*([A-Za-z_]\w*)?\s*$");
        private readonly ParametersObject m_parameters;

        internal UserParametersObject(ParametersObject parameters)
        {
            m_parameters = parameters;
        }

        private ParameterObject[] Items => m_parameters.Cast<ParameterObject>().Where(p => p.ParameterType == ParameterTypeEnum.kUserParameter).ToArray();

        public int Count => Items.Length;

        public UserParameter this[object Index] =>
            Index is string name
                ? Items.FirstOrDefault(p => p.Name == name) ?? throw new ArgumentException("No user parameter named " + name)
                : Items[Convert.ToInt32(Index) - 1];

        public UserParameter AddByValue(string Name, object Value, object UnitsSpecifier) =>
            (UserParameter)m_parameters.Add(Name, Value, Convert.ToString(UnitsSpecifier), ParameterTypeEnum.kUserParameter);

        public UserParameter AddByExpression(string Name, string Expression, object UnitsSpecifier)
        {
            double value = ParseValue(Expression, Convert.ToString(UnitsSpecifier), out string units);
            return (UserParameter)m_parameters.Add(Name, value, units, ParameterTypeEnum.kUserParameter);
        }

        /// <summary>The value of an expression in database units (a length in centimetres), and its units: the expression's
        /// own unit, else the given ones.</summary>
        internal static double ParseValue(string expression, string defaultUnits, out string units)
        {
            double value = ParseExpression(expression, out string unit);
            units = unit ?? defaultUnits;
            return UnitsOfMeasureObject.TryGetLengthUnits(units, out UnitsTypeEnum type)
                ? new UnitsOfMeasureObject().ConvertUnits(value, type, UnitsTypeEnum.kDatabaseLengthUnits) : value;
        }

        /// <summary>The number of an expression and its unit (null when it has none); anything else is refused.</summary>
        internal static double ParseExpression(string expression, out string unit)
        {
            Match match = NumberWithUnit.Match(expression ?? "");
            if (!match.Success)
            {
                throw new ArgumentException("The host stand-in takes a number with an optional unit as an expression, not " + expression);
            }
            unit = match.Groups[2].Success ? match.Groups[2].Value : null;
            return double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
