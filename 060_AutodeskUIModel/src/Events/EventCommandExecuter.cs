/*
 * A XAML behaviors trigger action that runs a bound ICommand when its trigger fires, passing the
 * trigger's parameter to both CanExecute and Execute.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Autodesk.UIModel.Events
{
    class EventCommandExecuter : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Registered as a dependency property so that Command can be data-bound in XAML.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
                DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(EventCommandExecuter),
                new PropertyMetadata(null)
        );

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            ICommand ic = Command;
            
            // Invoke command
            if (ic != null)
            {
                // If no command is bound, or CanExecute returns false, the firing is ignored
                // without notice.
                if (ic.CanExecute(parameter))
                {
                    ic.Execute(parameter);
                }
            }
        }
    }
}
