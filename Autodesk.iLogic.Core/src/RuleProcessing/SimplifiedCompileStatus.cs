namespace iLogic
{
    /// <summary>
    /// A compile's code and its errors, as the block editor shows them.
    /// </summary>
    public class SimplifiedCompileStatus
    {
        public SimplifiedCompileStatus(int status, RuleEvalErrorList errors)
        {
            Status = status;
            Errors = errors;
        }

        public SimplifiedCompileStatus(Autodesk.iLogic.Core.RuleProcessing.RuleCompileResult status, RuleEvalErrorList errors) : this((int)status, errors)
        {
        }

        public int Status { get; }
        public RuleEvalErrorList Errors { get; }
    }
}
