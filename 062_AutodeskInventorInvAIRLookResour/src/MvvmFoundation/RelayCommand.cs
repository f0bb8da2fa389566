// A command that runs a delegate with its parameter, when the optional predicate allows it.
using System;
using System.Windows.Input;

namespace Autodesk.Inventor.InvAIRLookResources.MvvmFoundation
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;
        private readonly Predicate<T> m_canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            // A null execute delegate throws here, so Execute never has to check it; a null
            // predicate is allowed and makes CanExecute return true.
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // The parameter is cast to T, so a parameter of another type makes this cast throw
            // instead of returning false.
            return m_canExecute == null || m_canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            m_execute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            // Nothing here raises this event; callers must call this method when the predicate's
            // answer may have changed.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
