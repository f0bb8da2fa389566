namespace Autodesk.iLogic.Core.RuleProcessing
{
    using global::iLogic;

    /// <summary>How a rule's compile ended, as its listeners are told (the iLogicStatus codes of a compile).</summary>
    public enum RuleCompileResult
    {
        CompilationSuccess = iLogicStatus.Success,
        CompilationError = iLogicStatus.CompileError,
        Refused = iLogicStatus.Refused,
    }
}
