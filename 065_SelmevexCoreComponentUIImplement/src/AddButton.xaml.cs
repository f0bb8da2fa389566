/*
 * A user control that wraps an inner button B. It re-raises B's clicks as its own Click event, and
 * it forwards its Command dependency property to B each time that property changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls;

/// <summary>
/// Interaction logic for AddButton.xaml
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public partial class AddButton : UserControl
{
    public event RoutedEventHandler? Click;
    
    public AddButton()
    {
        this.InitializeComponent();

        // B exists only after InitializeComponent, so the subscription has to come after that
        // call.
        this.B.Click += this.B_Click;
    }

    public ICommand Command
    {
        get => (ICommand)this.GetValue(CommandProperty);
        set => this.SetValue(CommandProperty, value);
    }

    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        "Command", typeof(ICommand), typeof(AddButton),new UIPropertyMetadata(HandleCommandChanged));

    private void B_Click(object sender, RoutedEventArgs e)
    {
        // Listeners see this control as the sender, but they receive the inner button's original
        // event args.
        this.Click?.Invoke(this, e);
    }

    private static void HandleCommandChanged(DependencyObject source,
        DependencyPropertyChangedEventArgs e)
    {
        var addButton = (AddButton)source;
        // When Command is cleared, NewValue is null and the cast yields null, so B's command is
        // cleared as well.
        addButton.B.Command = (ICommand)e.NewValue;
    }

}
