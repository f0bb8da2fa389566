/*
 * Adds a BoundText dependency property to a WPF Run and copies each new value into the Run's Text,
 * so the text can be set by binding.
 */
using System.Windows;
using System.Windows.Documents;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class BindableRun : System.Windows.Documents.Run
    {
        /// <summary>
        /// Runs only when the BoundText value actually changes; d is the BindableRun that owns the
        /// property.
        /// </summary>
        private static void onBoundTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Run)d).Text = (string)e.NewValue;
        }

        public static readonly DependencyProperty BoundTextProperty = DependencyProperty.Register(
            "BoundText", typeof(string), typeof(BindableRun),
            new PropertyMetadata(onBoundTextChanged));

        public string BoundText
        {
            get { return (string)GetValue(BoundTextProperty); }
            set { SetValue(BoundTextProperty, value); }
        }
    }
}
