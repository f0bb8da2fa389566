namespace iLogic
{
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>
    /// Compiles and runs a rule in a document, and drops what a changed or deleted rule left (its compiled code,
    /// its cached parameters).
    /// </summary>
    public class RuleEditAndRun
    {
        private readonly Document m_doc;

        public RuleEditAndRun(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>Compiles the rule when needed, then runs it with the arguments.</summary>
        public RuleEvalStatus RuleEvaluate(RuleEvalContainer container, NameValueMap arguments = null)
        {
            var status = container.CompileRule();
            if (status.status != iLogicStatus.Success)
                return status;
            return container.Execute(arguments);
        }

        public RuleEvalStatus RuleEval(ILmiRule rule, NameValueMap arguments = null) =>
            RuleEvaluate(new RuleEvalContainer(rule, m_doc, new RuleEvalErrorList()), arguments);

        /// <summary>After an edit the rule's compiled code no longer stands.</summary>
        public static void RuleSaveStateAfterChange(RuleEvalContainer container) => ClearCodeAssembly(container.Rule, iLogicCentral.Instance);

        public static void ClearCodeAssembly(ILmiRule rule, iLogicCentral central) => central.CodeTable.Remove(rule);

        public static void RuleClearRuntimeData(ILmiRule rule, iLogicCentral central, bool clearParameters)
        {
            if (clearParameters)
                rule.ClearParamSets();
            central.RuleParamsCache.Clear();
        }
    }
}
