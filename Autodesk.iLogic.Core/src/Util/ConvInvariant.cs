namespace iLogic
{
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Numbers as rule code writes them (a dot as the decimal separator, whatever the culture), and parameter
    /// expressions between the host's form in a comma locale ("2,5 mm"; ';' between arguments) and the dot form.
    /// </summary>
    public static class ConvInvariant
    {
        public static string CStrDot(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>True when the current culture writes decimals with a comma.</summary>
        public static bool InCommaLocale() => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",";

        /// <summary>An expression of the current locale with dots as decimal separators (';' stays between arguments).</summary>
        public static string ParamExpressionToDot(string expression) =>
            InCommaLocale() ? ReplaceDecimalSeparator(expression, ',', '.') : expression;

        /// <summary>A dot-form expression as the current locale writes it (in a comma locale, ',' between arguments becomes ';').</summary>
        public static string ParamExpressionToLocale(string expression)
        {
            if (!InCommaLocale() || string.IsNullOrEmpty(expression))
                return expression;
            var sb = new StringBuilder(expression.Length);
            for (int i = 0; i < expression.Length; i++)
            {
                char c = expression[i];
                sb.Append(c == ',' ? ';' : c == '.' && BetweenDigits(expression, i) ? ',' : c);
            }
            return sb.ToString();
        }

        private static string ReplaceDecimalSeparator(string expression, char from, char to)
        {
            if (string.IsNullOrEmpty(expression))
                return expression;
            var chars = expression.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] == from && BetweenDigits(expression, i))
                    chars[i] = to;
            return new string(chars);
        }

        private static bool BetweenDigits(string text, int i) =>
            i + 1 < text.Length && char.IsDigit(text[i + 1]) && (i == 0 || char.IsDigit(text[i - 1]) || !char.IsLetter(text[i - 1]));
    }
}
