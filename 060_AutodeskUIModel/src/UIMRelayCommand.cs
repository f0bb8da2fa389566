using System;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Command that runs the given action with the command parameter. Without a CanExecute
    /// function it can always execute; WPF asks again whenever it re-queries its commands.
    /// </summary>
    public class UIMRelayCommand : ICommand
    {
        private readonly Action<object> _Execute;
        private readonly Func<bool> _CanExecute;

        public UIMRelayCommand(Action<object> execute, Func<bool> canExecute = null)
        {
            _Execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _CanExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _CanExecute == null || _CanExecute();
        }

        public void Execute(object parameter)
        {
            _Execute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
