/*
 * Locates a WPF popup element from the active frame window in two steps. The first dot-separated
 * segment of the AutomationId is found among the frame's children, then the full id is found among
 * that element's descendants.
 */
using System;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// WpfPopupActionPlayer
    /// </summary>
    [UISource(AutomationObjectSource.WpfPopupMenu)]
    internal class WpfPopupActionPlayer : UiaActionPlayer
    {
        /// <summary>
        /// _FindTarget
        /// </summary>
        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            IntPtr mainWindow = UiaTerm.Instance.GetActiveFrameHwnd();
            IUIAutomationElement mainWindowElement = UiaContext.Automation.ElementFromHandle(mainWindow);
            return FindWpfPoupUiaElement(action.AutomationId, mainWindowElement);
        }

        private IUIAutomationElement FindWpfPoupUiaElement(string id, IUIAutomationElement subRoot)
        {
            string[] splitedId = id.Split('.'); // The '.' symbol always exists in AutomationFunction element
            if (splitedId == null || splitedId.Length < 1)
                return null;

            string descendantPath = splitedId[0];
            IUIAutomationElement subRootElement = subRoot;
            // A blank first segment, as in ".B", keeps the frame element as the search root.
            if (!string.IsNullOrWhiteSpace(descendantPath))
                subRootElement = UiaContext.FindByAutomationId(subRootElement, descendantPath, TreeScope.TreeScope_Children);

            if (subRootElement == null)
                return null;

            // Example: "A.B" finds child "A", then descendant "A.B". An id without a dot equals
            // its first segment, so the child found is returned as it is.
            if (descendantPath != id)
                return UiaContext.FindByAutomationId(
                    subRootElement, id, TreeScope.TreeScope_Descendants
                );

            return subRootElement;
        }
    }
}
