#region Using Directives

using Autodesk.InventorAddins.Common;

#endregion

namespace iLogic.Commands
{
    /// <summary>
    ///     Provides the "About" command for the add-in.
    /// </summary>
    [AddinCommand("About", IconRes = "about")]
    internal class AboutCommand : SimpleCommand
    {
        /// <summary>
        /// The false is passed through to SimpleCommand, which defines what it means.
        /// </summary>
        public AboutCommand()
            : base(StandardAddInServer.Instance.Application, false)
        {
        }

        protected override void OnExecute()
        {
            // Display the about dialog.
            using (var dlg = new AboutDialog())
            {
                dlg.ShowDialog();
            }
        }
    }
}
