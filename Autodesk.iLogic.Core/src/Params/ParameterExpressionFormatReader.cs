namespace iLogic
{
    using System.Globalization;
    using Inventor;

    /// <summary>
    /// The form of a parameter's expression: a plain number, a number with the parameter's own units, or anything else
    /// (other units, names of parameters, functions). Only a plain value can be written in rule code as a number; the
    /// others keep their expression through the Parameter function.
    /// </summary>
    public class ParameterExpressionFormatReader
    {
        public enum ExpressionFormat
        {
            PlainNumber,
            NumberWithOwnUnits,
            Formula,
        }

        public ParameterExpressionFormatReader(Parameter param)
        {
            string expression = (param.Expression ?? "").Trim();
            string[] parts = expression.Split(new[] { ' ' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
            bool number = parts.Length > 0 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            if (number && parts.Length == 1)
                ExpressionType = ExpressionFormat.PlainNumber;
            else if (number && parts[1] == param.Units)
                ExpressionType = ExpressionFormat.NumberWithOwnUnits;
            else
                ExpressionType = ExpressionFormat.Formula;
        }

        public ExpressionFormat ExpressionType { get; }

        public static bool NeedsParameterFunction(ExpressionFormat format) => format == ExpressionFormat.Formula;
    }
}
