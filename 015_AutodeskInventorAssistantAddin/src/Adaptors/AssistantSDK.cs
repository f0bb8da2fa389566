/*
 * Thin wrappers over ADPDesktopSDKAPI that pass arguments through and return the SDK's integer
 * result code. Some arguments are fixed here so callers never supply them: the "AAUI" tag on
 * callback registration, Append as the MCP server update type, and null as the final argument of
 * callback registration and insight toggling.
 */
using System;
using Autodesk.ADPDesktopSDK;

namespace Autodesk.Inventor.AssistantAddin.Adaptors;

internal static class AssistantSDK
{
  public static int CallbackRegister(string sessionId, CallbackInterface callbackInterface)
  {
    return ADPDesktopSDKAPI.CallbackRegister(sessionId, callbackInterface, "AAUI", null);
  }

  /// <summary>
  /// outPanelID receives the panel id the SDK assigns, and SendMessageToUI and PanelDestroy take a
  /// panel id; mainWindow defaults to null.
  /// </summary>
  public static int PanelCreateAssistant(out string outPanelID, JsonValue optionalParameters, IntPtr? mainWindow = null)
  {
    return ADPDesktopSDKAPI.PanelCreateAssistant(out outPanelID, optionalParameters, mainWindow);
  }

  public static int PanelDestroy(string panelID)
  {
    return ADPDesktopSDKAPI.PanelDestroy(panelID);
  }

  public static int SendMessageToUI(string panelID, string message, JsonValue inParam, out JsonValue outValue)
  {
    return ADPDesktopSDKAPI.SendMessageToUI(panelID, message, inParam, out outValue);
  }

  public static int UpdateMCPServer(JsonValue inParam)
  {
    return ADPDesktopSDKAPI.UpdateMCPServer(inParam, ADPDesktopSDKAPI.UpdateType.Append);
  }

  public static int EnableInsight(string sessionId, bool enable)
  {
    return ADPDesktopSDKAPI.EnableInsight(sessionId, enable, null);
  }
}
