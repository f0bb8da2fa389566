/*
 * Looks up a tool's transaction name in a WPF resource dictionary, falling back to the
 * missing_txn_name entry when the tool name is empty, the entry is empty, or the lookup or cast
 * throws.
 */
using System.Windows;

namespace Autodesk.Inventor.McpFramework.Utilities;

public static class ToolsUtil
{
    public static string GetToolTxnName(string toolName, ResourceDictionary txnNames)
    {
        if (string.IsNullOrEmpty(toolName))
            return (string)txnNames["missing_txn_name"];

        try
        {
            string txn = (string)txnNames[toolName];
            return string.IsNullOrEmpty(txn) ? (string)txnNames["missing_txn_name"] : txn;
        }
        catch
        {
            return (string)txnNames["missing_txn_name"];
        }
    }
}
