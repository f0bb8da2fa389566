using System;
using System.Linq;
using System.Text;
using Inventor;

namespace iLogic
{
    // ParameterListRowData objects are row objects that are bound to a parameter TreeList
    // (a list of them is set as the DataSource of the TreeList)

    internal class ParameterListRowData
    {
        public const string ParameterPropertyName = "Parameter";
        public const string ToolTipPropertyName = "ToolTip";
        /// <summary>
        /// Caches name, display expression and tooltip at construction, so rows do not follow later
        /// parameter changes.
        /// </summary>
        public ParameterListRowData(Parameter p)
        {
            Parameter = p;
            Name = p.Name;
            var cadPrm = new CadParamWithExpression(p);
            Equation = cadPrm.ExpressionForDisplay;
            var list = CadExpressionList.GetExpressionList(p);
            // The tooltip is the expression list joined by newlines; an empty list gives an empty
            // string.
            var toolTip = list.Aggregate(new StringBuilder(),
                (builder, expression) =>
                {
                    if (builder.Length > 0)
                        builder.Append(System.Environment.NewLine); // if not first, separate with CR/LF
                    return builder.Append(expression);
                });
            ToolTip = toolTip.ToString();
        }

        public string Name { get; }

        public string Equation { get; }

        public string ToolTip { get; }

        public Parameter Parameter { get; }
    }
}
