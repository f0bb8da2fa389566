/*
 * Shared static session and panel ids, both empty until assigned.
 */
namespace Autodesk.Inventor.AssistantAddin.Adaptors
{
	internal static class AssistantContext
	{
		public static string ADPSessionId { get; set; } = string.Empty;
		public static string PanelId { get; set; } = string.Empty;
	}
}
