/*
 * Finds the control inside the open task dialog that a recorded action targets. It walks the task
 * dialog's direct children in the raw view, in order, and returns the first whose automation id
 * ends with the action's id. It returns null when no task dialog is open or no child matches.
 */
using System;
using UIAutomationClient;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource(AutomationObjectSource.TaskDialog)]
    class TaskDialogActionPlayer : UiaActionPlayer
    {
        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            const char TASKDIALOG_ID_SEPARATOR = '_';
            IUIAutomationElement taskDialog = UiaContext.FindTaskDialog();
            if (taskDialog != null)
            {
                IUIAutomationTreeWalker rawViewWalker = UiaContext.Automation.RawViewWalker;
                IUIAutomationElement childElement = rawViewWalker.GetFirstChildElement(taskDialog);

                while (childElement != null)
                {
                    string controlAutomationId = childElement.CurrentAutomationId;
                    if (!string.IsNullOrEmpty(controlAutomationId))
                    {
                        // Only the text after the last underscore is compared, so a child id such
                        // as "abc_1001" matches an action id of "1001". Ids with no underscore
                        // never match.
                        int separatorIndex = controlAutomationId.LastIndexOf(TASKDIALOG_ID_SEPARATOR);
                        if (separatorIndex != -1)
                        {
                            string nativeAutomationId = controlAutomationId.Substring(separatorIndex + 1);
                            if (action.AutomationId == nativeAutomationId)
                            {
                                return childElement;
                            }
                        }
                    }
                    childElement = rawViewWalker.GetNextSiblingElement(childElement);
                }
            }
            return null;
        }
    }
}
