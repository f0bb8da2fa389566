// Stand-in for the CAD host's API: the user parameters of a document, among its parameters: added by value or by
// an expression that is a number with an optional unit (anything else is refused), found by name or 1-based index.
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

        private IEnumerable Users => m_parameters.Cast<ParameterObject>().Where(p => p.ParameterType == ParameterTypeEnum.kUserParameter);

        public int Count => Users.Cast<object>().Count();

        public UserParameter this[object Index] =>
            Index is string name
                ? Users.Cast<ParameterObject>().FirstOrDefault(p => p.Name == name) ?? throw new ArgumentException("No user parameter named " + name)
                : Users.Cast<ParameterObject>().ElementAt(Convert.ToInt32(Index) - 1);

        public UserParameter AddByValue(string Name, object Value, object UnitsSpecifier) => Add(Name, Value, UnitsSpecifier);

        public UserParameter AddByExpression(string Name, string Expression, object UnitsSpecifier)
        {
            double value = ParseExpression(Expression, out string unit);
            var parameter = Add(Name, value, UnitsSpecifier);
            if (unit != null)
            {
                parameter.Units = unit;
            }
            return parameter;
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

        private ParameterObject Add(string name, object value, object unitsSpecifier)
        {
            if (m_parameters.Cast<Parameter>().Any(p => p.Name == name))
            {
                throw new ArgumentException(name + " is already a parameter.");
            }
            var parameter = (ParameterObject)m_parameters.Add(name, value);
            parameter.Owner = m_parameters;
            if (unitsSpecifier is string units)
            {
                parameter.Units = units;
            }
            else if (unitsSpecifier is UnitsTypeEnum type)
            {
                parameter.Units = type == UnitsTypeEnum.kBooleanUnits ? "Boolean" : UnitsOfMeasureObject.Abbreviation(type);
            }
            return parameter;
        }

        public IEnumerator GetEnumerator() => Users.GetEnumerator();
    }
}
