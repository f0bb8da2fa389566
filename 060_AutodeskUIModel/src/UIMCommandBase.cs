/*
 * Implements ICommand with abstract CanExecute and Execute and lets derived commands raise
 * CanExecuteChanged through _fire_CanExecuteChanged, which does nothing without handlers.
 */
namespace Autodesk.UIModel
{
    internal abstract class UIMCommandBase : System.Windows.Input.ICommand
    {
        protected void _fire_CanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, System.EventArgs.Empty);
            }
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        public event System.EventHandler CanExecuteChanged;
    }
}
