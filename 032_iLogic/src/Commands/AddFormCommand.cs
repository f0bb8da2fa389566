/*
 * Runs the add-form command. When a document is being edited, it asks the user for a form name and
 * whether the form is global, then passes both to the rule browser's tree-edit dialog, which
 * creates the form. ActivateCommand and TerminateCommand on the user-input events object bracket
 * the work, and TerminateCommand sits in a finally block so it also runs after a cancel, a missing
 * dialog or an exception.
 */
#region Using Directives

using System.Windows.Forms;
using Autodesk.InventorAddins.Common;
using iLogic.ExternalRules;
using iLogic.MinorDialogs;
using Inventor;
using iLogic.Utility;
using iLogic.My.Resources;

#endregion

namespace iLogic.Commands
{
    /// <summary>
    ///     Provides the "Add Form" command for the add-in.
    /// </summary>
    [AddinCommand("AddForm", IconRes = "addForm", CommandType = CommandTypesEnum.kNonShapeEditCmdType)]
    internal class AddFormCommand : SimpleCommand
    {
        public AddFormCommand() : base(StandardAddInServer.Instance.Application)
        {
        }

        protected override void OnExecute()
        {
            AddForm(StandardAddInServer.Instance);
        }

        internal static void AddForm(StandardAddInServer iLogicAddin)
        {
            Inventor.Application app = iLogicAddin.Application;
            Document doc = app.ActiveEditDocument;
            // With no edit document the method returns before ActivateCommand, so no
            // TerminateCommand has to be paired with it.
            if (doc == null)
            {
                return;
            }

            CommonFormExtensions.SetDevExpressDefaultFont();
       

            iLogicAddin.MyUserInputEvts.ActivateCommand();
            try
            {
                bool isGlobalForm = false;
                string formName = string.Empty;

                using (AddFormDialog addFormDlg = new AddFormDialog(doc, app))
                {
                    // A cancel returns from inside the try, so the using block still disposes the
                    // dialog and the finally block still terminates the command.
                    if (addFormDlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // Get the global/local flag and the new name, then create
                    // a new form and switch to it...
                    isGlobalForm = addFormDlg.GlobalFormWanted;
                    formName = addFormDlg.FormName;
                }

                // The rule browser must exist before the tree-edit dialog is looked up among the
                // non-modal dialogs. If the lookup yields no such dialog, no form is created and
                // nothing is reported.
                StandardAddInServer.Instance.EnsureRuleBrowser(true);
                IlogicBrowserTreeEditDialog dlg = StandardAddInServer.Instance.NonModalDlgs.GetDialog("TreeEdit") as IlogicBrowserTreeEditDialog;
                if (dlg == null)
                {
                    return;
                }
                dlg.AddForm(isGlobalForm, formName);
            }
            catch (System.Exception ex)
            {
                // Failures in the dialogs or in form creation are shown to the user here rather
                // than escaping the command.
                ShowExceptionDialogLauncher.ShowException(ex, Titles.AddiLogicForm);
            }
            finally
            {
                iLogicAddin.MyUserInputEvts.TerminateCommand();
            }
        }
    }
}
