// Stand-in for the CAD host's API: a parameter's list of values, kept with the parameter (not saved); setting a list
// may also set the parameter to one of its values.
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;

    public class ExpressionListObject : ExpressionList
    {
        private readonly Parameter m_parameter;
        private List<string> m_expressions = new List<string>();

        internal ExpressionListObject(Parameter parameter)
        {
            m_parameter = parameter;
        }

        public int Count => m_expressions.Count;

        public object GetExpressionList() => m_expressions.ToArray();

        public void SetExpressionList(ref object ExpressionList, bool UseExpressionListValue = false, int DefaultIndex = 0)
        {
            m_expressions = ((System.Collections.IEnumerable)ExpressionList).Cast<object>().Select(e => System.Convert.ToString(e, System.Globalization.CultureInfo.InvariantCulture)).ToList();
            if (UseExpressionListValue && DefaultIndex >= 0 && DefaultIndex < m_expressions.Count)
                m_parameter.Expression = m_expressions[DefaultIndex];
        }
    }
}
