// Stand-in for the Weave WPF theming library: a text box's message text, shown as its tooltip.
namespace Autodesk.Weave.Wpf.ElementProperties
{
    using System.Windows;
    using System.Windows.Controls;

    public static class TextBoxProperties
    {
        public static readonly DependencyProperty MessageTextProperty = DependencyProperty.RegisterAttached(
            "MessageText", typeof(string), typeof(TextBoxProperties),
            new PropertyMetadata(string.Empty, (d, e) => ((TextBox)d).ToolTip = string.IsNullOrEmpty((string)e.NewValue) ? null : e.NewValue));

        public static void SetMessageText(TextBox textBox, string value) => textBox.SetValue(MessageTextProperty, value);

        public static string GetMessageText(TextBox textBox) => (string)textBox.GetValue(MessageTextProperty);
    }
}
