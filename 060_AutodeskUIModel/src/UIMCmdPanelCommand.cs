/*
 * Base for commands whose parameter must be a UIMCmdPanel: the sealed CanExecute and Execute
 * forward to the abstract panel hooks, so a null or other parameter gives false and executes
 * nothing.
 */
namespace Autodesk.UIModel
{
    using System.Windows;
    internal abstract class UIMCmdPanelCommand : UIMCommandBase
    {
        protected abstract bool _CanExecute(UIMCmdPanel panel);
        protected abstract void _Execute(UIMCmdPanel panel);
        public sealed override bool CanExecute(object parameter)
        {
            UIMCmdPanel panel = parameter as UIMCmdPanel;
            return (panel != null) && this._CanExecute(panel);
        }
        public sealed override void Execute(object parameter)
        {
            UIMCmdPanel panel = parameter as UIMCmdPanel;
            if (panel != null)
                this._Execute(panel);
        }
    }
}
