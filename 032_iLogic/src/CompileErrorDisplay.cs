/*
 * Shows compile errors on the message tab and warnings on the more-info tab of a modal
 * CompileErrorDialog, and disposes it once it closes.
 */
namespace iLogic
{
    internal static class CompileErrorDisplay
    {
        internal static void ShowCompileErrors(string errors, string warnings, string title)
        {
            using (CompileErrorDialog dlg = new CompileErrorDialog())
            {
                dlg.Text = title;
                dlg.RichTextMessage.Text = errors;
                dlg.RichTextMoreInfo.Text = warnings;
                dlg.ShowDialog();
            }
        }
    }
}
