/*
 * Holds connect policy that needs no process or pipe access. It has a floor test over a file's
 * major and minor version parts, and a table that maps each connection outcome to the message the
 * caller prints to stderr. Program applies the version test to running processes before any
 * connect. It calls GetMessage when it turns a failed outcome into its exit code.
 */
namespace Autodesk.Inventor.Mcp.STDIO
{
    // Pure, process-free policy for turning a connection attempt into an outcome and a user-facing
    // message. Kept free of process lookup, pipes, and logging so it can be unit-tested in isolation.
    internal static class ConnectionOutcome
    {
        // Lowest (MAJOR, MINOR) we allow the public Inventor MCP server to attach to.
        // Raise this if a later release tightens the requirement again.
        private const string PublicMcpMinimumInventorVersion = "2027.2";
        /// <summary>
        /// The floor is compared as a (major, minor) pair, not as one number; the minor part only
        /// matters when the majors are equal.
        /// </summary>
        private const int PublicMcpMinimumMajorPart = 31;
        private const int PublicMcpMinimumMinorPart = 20;

        /// <summary>
        /// Example: 31.20 and 31.45 pass, 31.19 fails, 32.0 passes despite its lower minor, and
        /// 30.99 fails.
        /// </summary>
        public static bool IsSupportedInventorVersion(int majorPart, int minorPart)
        {
            return majorPart > PublicMcpMinimumMajorPart
                 || (majorPart == PublicMcpMinimumMajorPart && minorPart >= PublicMcpMinimumMinorPart);
        }

        /// <summary>
        /// Never returns null: any outcome without its own case, such as a value cast from an
        /// unlisted integer, falls to the default text.
        /// </summary>
        public static string GetMessage(EConnectionOutcome outcome, string? detail = null)
        {
            string message;
            switch (outcome)
            {
                case EConnectionOutcome.InvalidArguments:
                    message = "Invalid arguments. Expected one argument: /Inventor or /InvRO.";
                    break;
                case EConnectionOutcome.NoRunningInstance:
                    message = "No running Inventor instance was found. Start Inventor first, then reconnect. Inventor is never started for you.";
                    break;
                case EConnectionOutcome.UnsupportedFlavor:
                    message = "Inventor RO is not supported. Connect to Inventor Pro instead (/Inventor).";
                    break;
                case EConnectionOutcome.AddInNotInitialized:
                    message = "The Autodesk Assistant add-in is not ready yet. Wait for Inventor to finish loading, then try again shortly.";
                    break;
                case EConnectionOutcome.AlreadyConnected:
                    message = "Another agent is already connected to this Inventor instance. Disconnect it first; only one agent can be connected at a time.";
                    break;
                case EConnectionOutcome.InstanceExitedMidSession:
                    message = "The Inventor instance is no longer available; the session ended. Restart Inventor and reconnect.";
                    break;
                case EConnectionOutcome.NotSignedIn:
                    message = "Not signed in to Autodesk (A360). Sign in from within Inventor, then reconnect.";
                    break;
                case EConnectionOutcome.UnsupportedInventorVersion:
                    message = "This Inventor version does not support the public MCP server; it requires Inventor 2027.2 or later.";
                    break;
                case EConnectionOutcome.AddInUnloaded:
                    message = "The Autodesk Assistant add-in was unloaded from Inventor. Reload the add-in, then reconnect.";
                    break;
                case EConnectionOutcome.Success:
                    message = "Connected.";
                    break;
                default:
                    message = "The connection attempt failed.";
                    break;
            }

            // A null or empty detail leaves the message bare; otherwise it is appended in
            // parentheses, e.g. NoRunningInstance with "no 'Inventor' process is running" ends in
            // "...never started for you. (no 'Inventor' process is running)".
            return string.IsNullOrEmpty(detail) ? message : $"{message} ({detail})";
        }
    }
}
