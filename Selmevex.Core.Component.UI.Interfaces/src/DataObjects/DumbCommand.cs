using System;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A command that always can run and runs its action; the parameter is not used.
    /// </summary>
    public class DumbCommand : ICommand
    {
        private readonly Action m_action;

        public DumbCommand(Action action)
        {
            m_action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_action();
        }
    }
}
