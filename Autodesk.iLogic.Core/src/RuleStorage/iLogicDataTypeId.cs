namespace iLogic.RuleStorage
{
    /// <summary>
    /// The kinds of iLogic object that a name is asked for (a rule).
    /// </summary>
    public enum iLogicDataTypeId
    {
        kRuleLanguage,
    }
}
