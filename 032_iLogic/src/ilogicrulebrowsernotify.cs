/*
 * Static entry points that push refresh requests to the non-modal dialog registered under the key
 * "TreeEdit". Each call does nothing when the lookup returns nothing or a dialog of another type.
 */
namespace iLogic
{

    internal sealed class iLogicRuleBrowserNotify
    {
        /// <summary>
        /// Private constructor, so no instance can be created outside the class, and all members
        /// are static.
        /// </summary>
        private iLogicRuleBrowserNotify()
        {
        }

        static private IlogicBrowserTreeEditDialog GetDialog()
        {
            return StandardAddInServer.Instance.NonModalDlgs.GetDialog("TreeEdit") as IlogicBrowserTreeEditDialog;
        }

        public static void Refresh()
        {
            IlogicBrowserTreeEditDialog dialog = iLogicRuleBrowserNotify.GetDialog();
            if (dialog != null)
            {
                dialog.RefreshTree(false);
            }
        }

        public static void RefreshUiLauncher()
        {
            IlogicBrowserTreeEditDialog dialog = iLogicRuleBrowserNotify.GetDialog();
            if (dialog != null)
            {
                dialog.ReloadInternalFormsTabIfRequired();
            }
        }

        public static void RefreshGeometryTree(bool activateGeomTab = false, bool rebuild = false)
        {
            IlogicBrowserTreeEditDialog dialog = iLogicRuleBrowserNotify.GetDialog();
            if (dialog != null)
            {
                dialog.GeometryTreeBuild(activateGeomTab, rebuild, false);
            }
        }
    }
}
