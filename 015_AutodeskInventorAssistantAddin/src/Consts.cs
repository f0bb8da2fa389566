/*
 * Shared add-in constants: the client id, internal names for the dockable panel and its
 * closed-panel balloon tip, the panel's default width, and the help namespace and context values.
 */
namespace Autodesk.Inventor.AssistantAddin;

internal static class Consts
{
  public const string CLIENT_ID = "F4BF6CE6-4EEC-4452-B66C-523317869690";
  public const string DOCKABLEWINDOW_INTERNAL_NAME = "AutodeskAssistantPanel";
  public const string PANEL_CLOSED_BALLOON_INTERNAL_NAME = "AutodeskAssistant.PanelClosedBalloonTip";
  public const int DEFAULT_PANEL_WIDTH = 350;

  // Help file context.
  public const string HELP_NAMESPACE = "AutodeskAssistantHelp";

  public const int HELP_CONTEXT_DOCKABLE_WINDOW = 1000;
  public const string HELP_CONTEXT_DOCKABLE_WINDOW_KEY = "JALRANIX-ASSISTANT";
}
