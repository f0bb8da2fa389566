/*
 * Wraps an inner button so that a Command, its parameter and the Click event set on the outer
 * control reach the inner one. The two dependency properties push each new value into the inner
 * button through their change callbacks. The constructor re-raises the inner Click with the
 * wrapper as sender, so handlers can read the wrapper's own properties such as Tag.
 */
using System.Windows;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for DeleteButton.xaml
    /// </summary>
    public partial class DeleteButton
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof (ICommand),
            typeof (DeleteButton),
            new UIPropertyMetadata(CommandChanged));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter",
            typeof (object),
            typeof (DeleteButton),
            new UIPropertyMetadata(CommandParameterChanged));

        public DeleteButton()
        {
            InitializeComponent();
            // Without this forwarding, subscribers to the wrapper's Click would never hear clicks
            // on the inner button.
            button.Click += RaiseClick;
        }

        public event RoutedEventHandler Click;

        public ICommand Command
        {
            get { return (ICommand) GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        private void RaiseClick(object sender, RoutedEventArgs e)
        {
            if (Click != null) Click(this, e);
        }

        /// <summary>
        /// Runs on every change of Command, including a change to null, which clears the inner
        /// button's command; CommandParameterChanged works the same way for the parameter.
        /// </summary>
        private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DeleteButton) d).button.Command = (ICommand) e.NewValue;
        }

        private static void CommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DeleteButton) d).button.CommandParameter = e.NewValue;
        }
    }
}
