namespace iLogic
{
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using Inventor;

    /// <summary>A parameter's list of values (a multi-value parameter's choices), as expressions.</summary>
    public static class CadExpressionList
    {
        /// <summary>The expressions of the list; empty when the parameter has none.</summary>
        public static string[] GetExpressionList(Parameter param)
        {
            var list = param?.ExpressionList;
            if (list == null || list.Count == 0)
                return new string[0];
            return ((IEnumerable)list.GetExpressionList()).Cast<object>().Select(e => System.Convert.ToString(e, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Sets the list (without changing the parameter's value).</summary>
        public static void SetExpressionList(Parameter param, string[] expressions)
        {
            object list = expressions;
            param.ExpressionList.SetExpressionList(ref list);
        }
    }
}
