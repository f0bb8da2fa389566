namespace Autodesk.iLogic.Core.ForRuleCode
{
    /// <summary>The rule code object of managed component patterns ("Patterns").</summary>
    public static class ManagedPatterns
    {
        public const string ThisObjectName = "Patterns";
    }
}
