/*
 * Decides whether the rule browser pane should start visible and makes sure its dockable window
 * and tree editor dialog exist. A visibility saved for the window in the registry takes precedence
 * over the user setting.
 */
using Inventor;
using System.Runtime.CompilerServices;
using iLogic.MainDialogs;
using iLogic.Utility;
using iLogic.Properties;

namespace iLogic
{
    internal class iLogicBrowserDialogManager
    {
		internal const string DialogInternalName = "iLogic.TreeEditor";

		internal static bool PaneIsVisible { get; set; } = false;  //Has to be updated in the events "OnClosing" or "OnVisibilityChange"

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal static bool VisibilityWanted(Inventor.Application app)
		{
			Inventor.InventorServer invServer = app as Inventor.InventorServer;

            // A null result means nothing is recorded for this window, so the ShowRuleBrowser
            // setting decides instead.
            bool? paneShouldBeVisibleInRegistry = new iLogic.Utility.InventorRegistry(invServer).DockableWindowShouldBeVisible(DialogInternalName);
			if (paneShouldBeVisibleInRegistry.HasValue)
			{
				return paneShouldBeVisibleInRegistry.Value;
            }
			return Settings.Default.ShowRuleBrowser;
        }

        internal static void EnsureDockableWindow(Inventor.Application app)
        {
            iLogicBrowserDockableWindow.EnsureDockableWindow(app);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal static void EnsureDialog(Inventor.Application app)
        {
            IlogicBrowserTreeEditDialog.EnsureDialogInDockableWindow(app);
            //Update PaneIsVisible
            PaneIsVisible = iLogicBrowserDockableWindow.IsVisible();
        }
    }
}
