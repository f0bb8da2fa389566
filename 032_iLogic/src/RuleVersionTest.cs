namespace iLogic;

static class RuleVersionTest
{
    //There can be cases where we need to set version=0 on rules.
    internal static void RulesSetVersion(Inventor.Document doc, int version)
    {
        RuleStorage.DocumentRuleList list = new(doc);
        foreach (RuleStorage.RuleInDocument rule 
            in list)
        {
            rule.SetVersion(version);
        }
    }
}
