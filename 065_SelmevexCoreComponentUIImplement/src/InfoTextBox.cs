/*
 * Extends TextBox with a TextBoxInfo string and a read-only HasText flag that styles can bind to.
 * A callback registered on Text keeps the flag in step, and only the private key can write it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class InfoTextBox : TextBox
    {
        public static readonly DependencyProperty TextBoxInfoProperty;
        public static readonly DependencyProperty HasTextProperty;

        /// <summary>
        /// Kept private so that HasText can be written only by Changed.
        /// </summary>
        private static readonly DependencyPropertyKey HasTextPropertyKey;

        static InfoTextBox()
        {
            TextBoxInfoProperty = DependencyProperty
                .Register("TextBoxInfo", typeof(string), typeof(InfoTextBox),
                    new PropertyMetadata(string.Empty));

            HasTextPropertyKey = DependencyProperty
                .RegisterReadOnly("HasText", typeof(bool), typeof(InfoTextBox),
                    new FrameworkPropertyMetadata(false));

            HasTextProperty = HasTextPropertyKey.DependencyProperty;

            // Makes WPF look up a default style keyed to InfoTextBox instead of reusing the
            // TextBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InfoTextBox),
                new FrameworkPropertyMetadata(typeof(InfoTextBox)));

            TextProperty.OverrideMetadata(typeof(InfoTextBox),
                new FrameworkPropertyMetadata(Changed));
        }

        public string TextBoxInfo
        {
            get { return (string) GetValue(TextBoxInfoProperty); }
            set { SetValue(TextBoxInfoProperty, value); }
        }

        public bool HasText
        {
            get { return (bool) GetValue(HasTextProperty); }
        }

        private static void Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var dpo = (InfoTextBox) dependencyObject;
            // Example: typing a first character takes the length from 0 to 1, so HasText becomes
            // true; later edits that leave the text non-empty skip the write.
            var hasText = dpo.Text.Length > 0;
            if (hasText != dpo.HasText)
                dpo.SetValue(HasTextPropertyKey, hasText);
        }
    }
}
