namespace iLogic
{
    using Inventor;

    /// <summary>Drops what each rule visited keeps from its last compile (its parameter list).</summary>
    public class RuleVisitorClearData : IRuleVisitor
    {
        public void VisitRule(ILmiRule rule, Document doc) => rule.ClearParamSets();
    }
}
