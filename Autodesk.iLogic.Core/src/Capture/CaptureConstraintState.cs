namespace iLogic.CaptureCurrentState
{
    using Autodesk.iLogic.Core.ManagedAssembly;
    using Inventor;

    /// <summary>
    /// The rule code of an assembly constraint as it is now (managed constraints: Constraints.Add... of its kind between
    /// its two components), or of a user coordinate system pair through the UCS capture.
    /// </summary>
    public class CaptureConstraintState : CaptureCurrentStateBase
    {
        private readonly UcsToUcsConstraintCapture m_ucsToUcs;

        public CaptureConstraintState(AssemblyDocument doc, UcsToUcsConstraintCapture ucsToUcs, int cursorPosition)
            : base(doc, cursorPosition)
        {
            m_ucsToUcs = ucsToUcs;
        }

        /// <summary>A constraint whose health is good can be captured (a broken one would not be made again).</summary>
        public static bool IsConstraintHealthGood(AssemblyConstraint constraint) => constraint.HealthStatus == HealthStatusEnum.kUpToDateHealth;

        public string CaptureCurrentState(AssemblyConstraint constraint, string editorText)
        {
            if (!IsConstraintHealthGood(constraint))
                return "";
            string ucs = m_ucsToUcs?.Capture(constraint);
            if (!string.IsNullOrEmpty(ucs))
                return ucs;
            string kind = ManagedConstraints.KindOf(constraint);
            string statement = $"{ManagedConstraints.ThisObjectName}.Add{kind}({Quote(constraint.Name)}, {Quote(constraint.OccurrenceOne?.Name ?? "")}, \"\", {Quote(constraint.OccurrenceTwo?.Name ?? "")}, \"\")";
            return (editorText ?? "").Contains(statement) ? "" : statement + System.Environment.NewLine;
        }
    }
}
