namespace Autodesk.Inventor.Mcp.STDIO
{
    // Stable, low exit codes that an external client can branch on without scraping stderr text.
    internal enum EConnectionOutcome
    {
        /// <summary>
        /// These values are the exit codes. Renumbering any member breaks clients that branch on
        /// them, so new outcomes get new numbers.
        /// </summary>
        Success = 0,

        // The process was launched wrong (no argument, or an unrecognized switch). A client bug, never a user condition.
        InvalidArguments = 1,

        // No process with the requested image name was running. The client can offer to launch one.
        NoRunningInstance = 2,

        // /InvRO was supplied. Inventor RO is not a supported target; never connect.
        UnsupportedFlavor = 3,

        // A process with that name exists but the add-in has not started listening yet. Distinct from busy.
        AddInNotInitialized = 4,

        // Another agent already occupies the add-in. The current listener is single-accept, so a second STDIO
        // client must be rejected instead of allowed to connect and become unresponsive.
        AlreadyConnected = 5,

        // The Inventor instance exited while we were bridged; the connection dropped mid-session.
        InstanceExitedMidSession = 6,

        // The add-in reported the user is not signed in to Autodesk (A360), so the session can't authenticate.
        NotSignedIn = 7,

        // The running Inventor is older than our minimum supported version. We refuse before connecting rather
        // than attaching to an older build.
        UnsupportedInventorVersion = 8,

        // A read/write on the connected pipes failed while that Inventor instance is still running: the add-in
        // was unloaded and the pipes torn down without the process exiting. Distinct from InstanceExitedMidSession
        // (the process is gone).
        AddInUnloaded = 9,
    }
}
