namespace Autodesk.iLogic.Core.RuleStorage
{
    /// <summary>
    /// Whether new rules may be made as codeblocks rules (the block editor's back end is there); off until that
    /// back end says it is.
    /// </summary>
    public static class CodeblocksOption
    {
        public static bool Enabled { get; set; }
    }
}
