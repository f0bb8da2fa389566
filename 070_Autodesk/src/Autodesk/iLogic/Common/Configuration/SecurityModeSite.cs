using System;

namespace Autodesk.iLogic.Common.Configuration
{
    /// <summary>
    /// Executable-side cell for the resolved iLogic security mode. The
    /// executable registers the value once at startup. The cell is one-write;
    /// subsequent writes throw InvalidOperationException.
    /// </summary>
    public static class SecurityModeSite
    {
        private static ResolvedSecurityMode _mode;
        private static bool _controlledByPolicy;
        private static bool _registered;
        /// <summary>
        /// A fresh object on each Register; only the holder of that reference can Reset, until the
        /// next Register.
        /// </summary>
        private static object _ownerToken;

        /// <summary>
        /// Resolved security mode, written by the executable at startup.
        /// </summary>
        public static ResolvedSecurityMode Mode => _mode;

        /// <summary>
        /// True when the registered mode is controlled by policy.
        /// </summary>
        public static bool ControlledByPolicy => _controlledByPolicy;

        /// <summary>
        /// Registers the resolved security mode. Called once at EXE startup.
        /// Throws <see cref="InvalidOperationException"/> on a second call. Returns an
        /// owner token that must be passed to <see cref="Reset"/> to clear the cell.
        /// </summary>
        public static object Register(ResolvedSecurityMode mode, bool controlledByPolicy)
        {
            // A second registration throws even with the same mode; Reset with the owner token is
            // the only way to register again.
            if (_registered)
            {
                throw new InvalidOperationException("Cannot override SecurityModeSite.Mode");
            }
            _mode = mode;
            _controlledByPolicy = controlledByPolicy;
            _registered = true;
            _ownerToken = new object();
            return _ownerToken;
        }

        /// <summary>
        /// Clears the cell. Requires the token returned by <see cref="Register"/>.
        /// </summary>
        public static void Reset(object token)
        {
            // A token from an earlier Register fails here, since each Register makes a new object.
            if (token == null || !ReferenceEquals(token, _ownerToken))
            {
                throw new InvalidOperationException("Invalid SecurityModeSite reset token");
            }
            // Back to what an unregistered cell reports: Standard and not policy-controlled.
            _mode = ResolvedSecurityMode.Standard;
            _controlledByPolicy = false;
            _registered = false;
            _ownerToken = null;
        }
    }
}
