/*
 * View models for a blue-dot tooltip: a title and an observable list of rows. Each row holds a
 * member name, a collection of override strings and an active flag. Each property setter raises
 * PropertyChanged only when the new value differs from the stored one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.Inventor.UIModel.Browser
{
    public class InvBrowserBlueDot : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Rows has no setter. Callers change its contents in place, and the ObservableCollection
        /// reports those changes itself.
        /// </summary>
        public ICollection<InvBrowserBlueDotRow> Rows
        {
            get { return _Rows; }
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                // The static string.Equals accepts null on either side. An equal value raises no
                // notification.
                if (string.Equals(value, _Title))
                    return;

                _Title = value;
                NotifyPropertyChanged("Title");
            }
        }

        private ICollection<InvBrowserBlueDotRow> _Rows = new ObservableCollection<InvBrowserBlueDotRow>();
        private string _Title = string.Empty;
    }

    public class InvBrowserBlueDotRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _Member = string.Empty;
        /// <summary>
        /// The constructor writes the fields directly, so constructing a row raises no
        /// notifications.
        /// </summary>
        public InvBrowserBlueDotRow(string name, ICollection<string> overrides, bool active)
        {
            _Member = name;
            _Overrides = overrides;
            _IsActive = active;
        }

        public string Member
        {

            get { return _Member; }
            set
            {
                if (string.Equals(value, _Member))
                    return;

                _Member = value;
                NotifyPropertyChanged("Member");
            }
        }

        public ICollection<string> Overrides
        {
            get { return _Overrides; }
            set
            {
                // The comparison is by reference. Assigning a new collection with the same strings
                // still notifies, while changing the stored collection's contents does not.
                if (value == _Overrides)
                    return;

                _Overrides = value;
                NotifyPropertyChanged("Overrides");
            }
        }

        private ICollection<string> _Overrides;

        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                // Re-assigning the same flag is ignored.
                if (value == _IsActive)
                    return;

                _IsActive = value;
                NotifyPropertyChanged("IsActive");
            }
        }

        private bool _IsActive;
    }
}
