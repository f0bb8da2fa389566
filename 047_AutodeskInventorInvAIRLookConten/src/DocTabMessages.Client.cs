/*
 * Static entry points that forward tab-bar UI events to the host through the shared terminal in
 * ContentUtil.DocTabTerm. That terminal is created by the factory's Create, and calling any of
 * these while it is still null throws a NullReferenceException. Each method only forwards, so the
 * message names and argument orders come from the corresponding terminal methods.
 */
using System.Windows;
using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.InvAIRLookContent
{
	internal static class DocTabMessages
	{
		public static void OnExecuteCommand(ulong hDocTabBar, string command) => ContentUtil.DocTabTerm.ExecuteCommand(hDocTabBar, command);
		public static void OnCloseClick(ulong hItem) => ContentUtil.DocTabTerm.CloseClicked(hItem);
		public static void OnActive(ulong hDocTabBar, ulong tagToActive, ulong tagToDeactive) =>
			ContentUtil.DocTabTerm.OnActive(hDocTabBar, tagToActive, tagToDeactive);
		public static void OnMenuClose(ulong hItem) => ContentUtil.DocTabTerm.MenuClose(hItem);
		public static void OnMenuSave(ulong hItem) => ContentUtil.DocTabTerm.MenuSave(hItem);
		public static void OnMenuProperty(ulong hItem) => ContentUtil.DocTabTerm.MenuProperty(hItem);
		public static int OnGetDocMinMaxState(ulong hItem) => ContentUtil.DocTabTerm.GetDocMinMaxState(hItem);
		public static bool OnGetDocEnabledState(ulong hItem) => ContentUtil.DocTabTerm.GetDocEnabledState(hItem);
		public static void OnItemCountChange(int newCount) => ContentUtil.DocTabTerm.ItemCountChange(newCount);
	}
}
