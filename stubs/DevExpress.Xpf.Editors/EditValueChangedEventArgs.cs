// Stand-in for DevExpress WPF editors: the old and new value of an editor's change.
namespace DevExpress.Xpf.Editors
{
    using System.Windows;

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }
}
