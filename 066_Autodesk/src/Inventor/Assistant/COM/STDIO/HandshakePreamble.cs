namespace Autodesk.Inventor.Assistant.COM.STDIO
{
    /// <summary>
    /// Wire tokens of the handshake preamble that tell whether the user is signed in.
    /// </summary>
    public static class HandshakePreamble
    {
        /// <summary>
        /// Sent when the user is signed in.
        /// </summary>
        public const string SignedIn = "SIGNED_IN";
        /// <summary>
        /// Sent when the user is not signed in.
        /// </summary>
        public const string NotSignedIn = "NOT_SIGNED_IN";
    }
}
