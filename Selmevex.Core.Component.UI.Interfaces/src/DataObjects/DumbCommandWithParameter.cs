using System;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A command that always can run and hands its parameter to its action.
    /// </summary>
    public class DumbCommandWithParameter : ICommand
    {
        private readonly Action<object> m_action;

        public DumbCommandWithParameter(Action<object> action)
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
            m_action(parameter);
        }
    }
}
