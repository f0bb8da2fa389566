/*
 * Holds the fixed names this MCP server relies on. The server name is the key under which Module
 * registers and unregisters the server. The JSON attribute names are shared string keys for
 * reading MCP request payloads. The ordered tool-class list is what InvMcpServer scans, class by
 * class, to build its tool collection.
 */
using System;

namespace Autodesk.Inventor.Mcp
{
    internal static class Consts
    {
        /// <summary>
        /// Module uses this same value in both RegisterMcpServer and UnregisterMcpServer, so
        /// changing it keeps the pair consistent.
        /// </summary>
        public const string INV_MCP_SERVER_NAME = "inv-mcp-in-process-server";

        // Inventor Client ID
        public const string INV_CLIENT_ID = "{B6B5DC40-96E3-11d2-B774-0060B0F159EF}";

        // JSON attribute names
        public const string MCP_JSON_PARAMS = "params";
        public const string MCP_JSON_META = "_meta";
        public const string MCP_JSON_ARGUMENTS = "arguments";
        public const string MCP_JSON_AUTODESK_ASSISTANT_CONTEXT = "autodesk_assistant_context";
        public const string MCP_JSON_CONVERSATION = "conversation";
        public const string MCP_JSON_CONVERSATION_ID = "id";

        // Containers, in preference order, under which MCP tool calls carry the assistant context
        public static readonly string[] MCP_CONVERSATION_ID_CONTAINERS =
        {
            MCP_JSON_META,
            MCP_JSON_ARGUMENTS
        };

        // Explicit to keep the list ordered as we need
        public static Type[] InventorToolsCollection =
        {
            typeof(Autodesk.Inventor.Mcp.Tools.FileTools),
            typeof(Autodesk.Inventor.Mcp.Tools.ProjectTools),
            typeof(Autodesk.Inventor.Mcp.Tools.DocumentTools),
            typeof(Autodesk.Inventor.Mcp.Tools.PropertyTools),
            typeof(Autodesk.Inventor.Mcp.Tools.ViewTools),
            typeof(Autodesk.Inventor.Mcp.Tools.ParameterTools),
            typeof(Autodesk.Inventor.Mcp.Tools.ComponentTools),
            typeof(Autodesk.Inventor.Mcp.Tools.RepresentationTools),
            typeof(Autodesk.Inventor.Mcp.Tools.MaterialTools),
            typeof(Autodesk.Inventor.Mcp.Tools.ScriptDocumentation),
            typeof(Autodesk.Inventor.Mcp.Tools.PythonTools),
            typeof(Autodesk.Inventor.Mcp.Tools.UploadTools),
            typeof(Autodesk.Inventor.Mcp.Tools.ILogicTools),
            typeof(Autodesk.Inventor.Mcp.Tools.EventTriggerTools),
        };
    }
}
