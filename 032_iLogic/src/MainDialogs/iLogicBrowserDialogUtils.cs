using System;
using iLogic.EntityNameStorage;
using Inventor;

namespace iLogic
{
    /// <summary>What the add-in's events ask of the rule browser's named geometry; nothing happens while the browser is not open.</summary>
    internal static class iLogicBrowserDialogUtils
    {
        internal static IlogicBrowserTreeEditDialog GetBrowserDialog() =>
            StandardAddInServer.Instance.NonModalDlgs.GetDialog(IlogicBrowserTreeEditDialog.DialogId) as IlogicBrowserTreeEditDialog;

        /// <summary>The geometry tab follows the part's names (only when they changed).</summary>
        internal static void UpdateEntityNames(Inventor.Application app, PartDocument part) =>
            GetBrowserDialog()?.GeometryTreeBuild(rebuildAll: false);

        internal static void GeometryTreeBuild(Inventor.Application app) => GetBrowserDialog()?.GeometryTreeBuild(rebuildAll: true);

        /// <summary>The labels of the open parts that are not edited now (another part took the edit) are hidden.</summary>
        internal static void ConditionallyHideLabels(Inventor.Application app, Action<PartDocument> hideLabels)
        {
            foreach (Document doc in app.Documents)
            {
                if (doc is PartDocument part && !ReferenceEquals(doc, app.ActiveEditDocument)
                    && new EntityNameListAttributeSet(doc, app).LabelsGraphicsInitialized)
                {
                    hideLabels(part);
                }
            }
        }
    }
}
