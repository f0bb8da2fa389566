namespace Autodesk.iLogic.Interfaces
{
    using System;

    /// <summary>
    /// Process-wide cell for the rule security checker. The add-in registers its checker at start and
    /// gets an owner token back; only that token resets the cell. A second registration throws.
    /// </summary>
    public static class RuleSecurityCheckerSite
    {
        private static RuleSecurityChecker _instance;
        private static object _ownerToken;

        /// <summary>
        /// The registered checker, or null when none is registered.
        /// </summary>
        public static RuleSecurityChecker Instance => _instance;

        public static object Register(RuleSecurityChecker checker)
        {
            if (checker == null)
            {
                throw new ArgumentNullException(nameof(checker));
            }
            if (_instance != null)
            {
                throw new InvalidOperationException("Cannot override RuleSecurityCheckerSite.Instance");
            }
            _instance = checker;
            _ownerToken = new object();
            return _ownerToken;
        }

        public static void Reset(object token)
        {
            if (token == null || !ReferenceEquals(token, _ownerToken))
            {
                throw new InvalidOperationException("Invalid RuleSecurityCheckerSite reset token");
            }
            _instance = null;
            _ownerToken = null;
        }
    }
}
