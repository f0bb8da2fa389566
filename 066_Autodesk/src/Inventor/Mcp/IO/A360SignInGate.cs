using Inventor;

namespace Autodesk.Inventor.Mcp.IO
{
    /// <summary>
    /// Feeds the SIGNED_IN/NOT_SIGNED_IN greeting sent when a peer connects to the public MCP
    /// pipe pair.
    /// </summary>
    internal static class A360SignInGate
    {
        /// <summary>True while the Application reports a signed-in user.</summary>
        public static bool IsSignedIn()
        {
            // Invoke runs the read through InventorContext, so the property is read from a worker
            // thread via that context rather than directly.
            return McpFramework.InventorContext.Invoke(invApp => invApp.LoggedIn);
        }
    }
}
