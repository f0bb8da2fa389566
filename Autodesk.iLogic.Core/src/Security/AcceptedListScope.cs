namespace Autodesk.iLogic.Core.Security
{
    /// <summary>The lists of accepted rules that the security options show.</summary>
    public enum AcceptedListScope
    {
        None,
        Rules,
        Documents,
        Projects,
        ExternalRules,
        ExternalRuleFolders,
        Global,
    }
}
