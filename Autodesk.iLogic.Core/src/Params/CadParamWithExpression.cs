namespace iLogic
{
    using System;
    using System.Globalization;
    using Inventor;

    /// <summary>
    /// A parameter as forms and lists show and take it: a number's expression (in the current locale), a text's
    /// value, a true/false value as True or False.
    /// </summary>
    public class CadParamWithExpression
    {
        private readonly Parameter m_param;

        public CadParamWithExpression(Parameter param)
        {
            m_param = param;
        }

        public string ExpressionForDisplay
        {
            get
            {
                switch (m_param.Value)
                {
                    case string text: return text;
                    case bool flag: return flag ? "True" : "False";
                    default: return m_param.Expression;
                }
            }
            set
            {
                if (m_param.Value is string)
                    m_param.Value = value ?? string.Empty;
                else if (m_param.Value is bool)
                    m_param.Value = bool.Parse(value.Trim());
                else
                    m_param.Expression = value;
            }
        }

        /// <summary>The expression in the dot form that rule code and files keep, whatever the locale.</summary>
        public string SafeExternalExpression(Document doc) =>
            m_param.Value is string || m_param.Value is bool ? ExpressionForDisplay : ConvInvariant.ParamExpressionToDot(m_param.Expression);

        /// <summary>A value shown in a list as a rule expression: a number stays as it is, anything else becomes a VB string.</summary>
        public static string StringExpressionFromValue(string value)
        {
            string dotForm = ConvInvariant.ParamExpressionToDot(value ?? string.Empty).Trim();
            return double.TryParse(dotForm, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? dotForm : StringUtil.QuotedString(value);
        }
    }
}
