namespace iLogic.CaptureCurrentState
{
    using Inventor;

    /// <summary>The rule code that keeps a component pattern as it is now (managed patterns: whether it is active).</summary>
    public class CapturePatternState : CaptureCurrentStateBase
    {
        private readonly OccurrencePattern m_pattern;

        public CapturePatternState(AssemblyDocument doc, int cursorPosition, OccurrencePattern pattern)
            : base(doc, cursorPosition)
        {
            m_pattern = pattern;
        }

        public string CaptureCurrentState() =>
            $"{Autodesk.iLogic.Core.ForRuleCode.ManagedPatterns.ThisObjectName}.IsActive({Quote(m_pattern.Name)}) = {(CadAssemblyUtil.OccurrencePatternFirstIsSuppressed(m_pattern) ? "False" : "True")}" + System.Environment.NewLine;
    }
}
