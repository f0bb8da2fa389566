namespace iLogic
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Inventor;

    /// <summary>A number parameter's values in its own units (a length of 2 cm in a "mm" parameter is 20).</summary>
    public class CadParamWithUnits
    {
        private static readonly Regex NumberWithUnits = new Regex(@"^\s*([-+]?[0-9]*\.?[0-9]+(?:[eE][-+]?[0-9]+)?)\s*([A-Za-z_]*)\s*$");
        private readonly Parameter m_param;

        public CadParamWithUnits(Parameter param)
        {
            m_param = param;
        }

        public double ValueInItsOwnUnits(Document doc) => Convert.ToDouble(ParamUtil.ValueInOwnUnits(m_param, doc), CultureInfo.InvariantCulture);

        /// <summary>
        /// An expression's value in the parameter's units: a number with or without units (another length unit is
        /// converted), or the name of another parameter of the document.
        /// </summary>
        public double EvaluateInItsOwnUnits(string expression, Document doc, Parameters parameters)
        {
            string dotForm = ConvInvariant.ParamExpressionToDot(expression ?? string.Empty);
            var match = NumberWithUnits.Match(dotForm);
            if (match.Success && match.Groups[1].Success)
            {
                double number = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                string units = match.Groups[2].Value;
                if (units.Length == 0 || string.Equals(units, m_param.Units, StringComparison.OrdinalIgnoreCase))
                    return number;
                var asDatabase = ParamUtil.LengthToDatabase(number, units, doc);
                if (asDatabase.HasValue)
                    return Convert.ToDouble(ParamUtil.ValueInOwnUnits(m_param, doc, asDatabase.Value), CultureInfo.InvariantCulture);
                throw new FormatException("Units \"" + units + "\" do not convert to " + m_param.Units + ".");
            }
            foreach (Parameter other in parameters ?? doc.Parameters)
                if (string.Equals(other.Name, dotForm.Trim(), StringComparison.Ordinal))
                    return Convert.ToDouble(ParamUtil.ValueInOwnUnits(m_param, doc, other.Value), CultureInfo.InvariantCulture);
            throw new FormatException("Cannot evaluate \"" + expression + "\".");
        }
    }
}
