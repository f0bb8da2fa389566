namespace Autodesk.iLogic.Core.RuleStorage
{
    /// <summary>
    /// Whether new rules may be made as codeblocks rules (the block editor's back end is there); the add-in turns it on
    /// when it starts, as that back end is built with it.
    /// </summary>
    public static class CodeblocksOption
    {
        public static bool Enabled { get; set; }
    }
}
