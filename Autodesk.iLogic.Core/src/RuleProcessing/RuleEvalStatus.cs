namespace iLogic
{
    /// <summary>
    /// How a rule's compile or run ended (an iLogicStatus code) and, for a compile error, the user's first line
    /// in error.
    /// </summary>
    public class RuleEvalStatus
    {
        public int status;
        public int errLineNum;

        public RuleEvalStatus()
        {
        }

        public RuleEvalStatus(int status, int errLineNum = 0)
        {
            this.status = status;
            this.errLineNum = errLineNum;
        }
    }
}
