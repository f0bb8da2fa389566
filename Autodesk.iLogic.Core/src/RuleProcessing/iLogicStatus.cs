namespace iLogic
{
    /// <summary>
    /// The codes that a rule's compile or run ends with.
    /// </summary>
    public static class iLogicStatus
    {
        public const int Success = 0;
        public const int CompileError = 1;
        public const int RuntimeError = 2;
        public const int Refused = 3;
        public const int RuleNotFound = 4;
        public const int Suppressed = 5;
    }
}
