namespace Autodesk.iLogic.Core.Security
{
    /// <summary>
    /// How far the user's acceptance of an unsafe rule reaches: this rule, its file, its project, an external
    /// rule or its folder, everywhere; or not accepted.
    /// </summary>
    public enum AcceptedScope
    {
        NotAccepted,
        None,
        Rule,
        File,
        Project,
        ExternalRule,
        ExternalRuleFolder,
        SecurityGroup,
        UntrustedScope,
        Everywhere,
    }
}
