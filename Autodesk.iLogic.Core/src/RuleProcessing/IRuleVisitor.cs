namespace iLogic
{
    using Inventor;

    /// <summary>
    /// What a traversal of rules (VisitRulesTopDown) does with each rule.
    /// </summary>
    public interface IRuleVisitor
    {
        void VisitRule(ILmiRule rule, Document doc);
    }
}
