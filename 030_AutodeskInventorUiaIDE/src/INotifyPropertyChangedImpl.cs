/*
 * Shared PropertyChanged plumbing: derived classes call _Fire with a property name, and the call
 * does nothing when no one is subscribed.
 */
using System.ComponentModel;

namespace Autodesk.Inventor.UiaIDE
{
    public class INotifyPropertyChangedImpl : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler  PropertyChanged;

        protected void _Fire(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
