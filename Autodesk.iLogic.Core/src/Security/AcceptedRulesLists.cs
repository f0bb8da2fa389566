namespace Autodesk.iLogic.Core.Security
{
    /// <summary>The user's lists of accepted rules, as the security options show them.</summary>
    public static class AcceptedRulesLists
    {
        /// <summary>Whether single rules (external rules, each by its file) were accepted.</summary>
        public static bool HasAcceptedSingleRuleGrants() => AcceptedRules.HasUserEntries(AcceptedScope.ExternalRule);
    }
}
