// HandshakePreamble.cs -- the pre-frame sign-in handshake lines the Autodesk Assistant add-in writes once to its
// STDOUT pipe, before any MCP traffic. One newline-terminated line only.
//
//   SIGNED_IN      -- a live Autodesk session is present; stdio connect continues.
//   NOT_SIGNED_IN  -- no live session; surface guidance like other connect outcomes.

namespace Autodesk.Inventor.Assistant.COM.STDIO
{
    // Connect-time sign-in handshake lines (add-in initiated only).
    public static class HandshakePreamble
    {
        /// <summary>
        /// Compared ordinally and must match the add-in byte for byte, without the trailing
        /// newline.
        /// </summary>
        public const string SignedIn = "SIGNED_IN";
        public const string NotSignedIn = "NOT_SIGNED_IN";
    }
}
