namespace Autodesk.iLogic.Core.ForRuleCode
{
    /// <summary>The rule code object of managed components ("Components").</summary>
    public static class ManagedComponents
    {
        public const string ThisObjectName = "Components";
    }
}
