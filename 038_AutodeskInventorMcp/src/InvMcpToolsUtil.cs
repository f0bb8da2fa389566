/*
 * Resolves the transaction name for a tool method by passing its tool-attribute name and the
 * transaction-name resources to the framework helper.
 */
using System.Reflection;
using System.Windows;

namespace Autodesk.Inventor.Mcp;

using static Autodesk.Inventor.Mcp.Module;

internal static class InvMcpToolsUtil
{
  public static string GetToolTxnName(this MethodBase method)
  {
    // A null method maps to the resource entry "missing_txn_name" instead of failing; a method
    // without the tool attribute passes a null name on.
    if (method == null) return (string)TxnNames["missing_txn_name"];
    var toolAttr = method.GetCustomAttribute<ModelContextProtocol.Server.McpServerToolAttribute>();
    return Autodesk.Inventor.McpFramework.Utilities.ToolsUtil.GetToolTxnName(toolAttr?.Name, TxnNames);
  }
}
