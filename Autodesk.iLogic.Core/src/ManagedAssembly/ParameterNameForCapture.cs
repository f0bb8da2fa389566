namespace Autodesk.iLogic.Core.ManagedAssembly
{
    using System.Collections.Generic;
    using global::iLogic;
    using global::iLogic.CaptureCurrentState;
    using Inventor;

    /// <summary>
    /// How captured rule code names a parameter: plain (its name) for the rule's own document; else through its
    /// component (Parameter(component, name), when components are named dynamically) or its document's file name.
    /// needsFunction writes the rule's own parameter through the Parameter function too (its expression is kept).
    /// </summary>
    public class ParameterNameForCapture
    {
        public ParameterNameForCapture(Parameter param, bool includeRef, bool size, RuleEvalContainer evalCont, Document lastEvaluatedDoc,
            bool rootIsAssembly, IList<ComponentOccurrence> occurrencePath)
        {
            ParameterNameSimple = param.Name;
            var doc = param.Parent as Document;
            bool own = doc == null || doc == lastEvaluatedDoc;
            string quotedName = StringUtil.QuotedString(param.Name);
            if (own)
            {
                CompoAndParamName = param.Name;
                ParameterNameForAssignment = includeRef ? "Parameter(" + quotedName + ")" : param.Name;
                return;
            }
            CompoAndParamName = CadDocUtil.DisplayNameExt(doc) + "." + param.Name;
            string component = null;
            if (size && rootIsAssembly)
            {
                if (occurrencePath != null && occurrencePath.Count > 0)
                    component = CaptureCurrentStateBase.FormatComponentOccurrencePath(occurrencePath);
                else if ((evalCont as RuleParamContainer)?.GetComponentForDoc(doc) is ComponentOccurrence occurrence)
                    component = StringUtil.QuotedString(occurrence.Name);
            }
            ParameterNameForAssignment = "Parameter(" + (component ?? StringUtil.QuotedString(CadDocUtil.DisplayNameExt(doc))) + ", " + quotedName + ")";
        }

        public string ParameterNameSimple { get; }
        public string CompoAndParamName { get; }
        public string ParameterNameForAssignment { get; }
    }
}
