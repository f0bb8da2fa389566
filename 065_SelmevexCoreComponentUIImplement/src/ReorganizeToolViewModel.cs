/*
 * Holds the reorganize tool's bindable state: three option flags, three enabled switches, a
 * referenced component name, a visibility flag for legacy controls, an edit flag and two commands.
 * Every property raises PropertyChanged under its own name so that WPF bindings refresh. The value
 * properties skip the event when the value is unchanged, while the command setters always raise
 * it. The class holds no logic, so the commands and flags must be set by the code that creates it.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class ReorganizeToolViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to false, as do Collapse and SetInitialPosition, until the view or a caller
        /// sets them.
        /// </summary>
        private bool _delete;
        public bool Delete
        {
            get { return _delete; }
            set
            {
                if (_delete == value) return;
                _delete = value;
                OnPropertyChanged("Delete");
            }
        }

        private bool _collapse;
        public bool Collapse
        {
            get { return _collapse; }
            set
            {
                if (_collapse == value) return;
                _collapse = value;
                OnPropertyChanged("Collapse");
            }
        }

        private bool _setInitialPosition;

        public bool SetInitialPosition
        {
            get { return _setInitialPosition; }
            set
            {
                if (_setInitialPosition == value) return;
                _setInitialPosition = value;
                OnPropertyChanged("SetInitialPosition");
            }
        }

        private ICommand _applyCommand;
        /// <summary>
        /// The setter has no equality check, so assigning the same command again still raises
        /// PropertyChanged and makes bindings read it again.
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand;
            }
            set
            {
                _applyCommand = value;
                OnPropertyChanged("ApplyCommand");
            }
        }


        private ICommand _chooseReferencedPartCommand;
        /// <summary>
        /// Like ApplyCommand, this stays null until it is assigned from outside, and every
        /// assignment raises a notification.
        /// </summary>
        public ICommand ChooseReferencedPartCommand
        {
            get
            {
                return _chooseReferencedPartCommand;
            }
            set
            {
                _chooseReferencedPartCommand = value;
                OnPropertyChanged("ChooseReferencedPartCommand");
            }
        }


        private bool _collapseAssemblyEnabled;
        /// <summary>
        /// This and the other two Enabled switches start false and stay false until a caller sets
        /// them.
        /// </summary>
        public bool CollapseAssemblyEnabled
        {
            get { return _collapseAssemblyEnabled; }
            set
            {
                if (_collapseAssemblyEnabled == value) return;
                _collapseAssemblyEnabled = value;
                OnPropertyChanged("CollapseAssemblyEnabled");
            }
        }

        private bool _setInitialPositionEnabled;
        public bool SetInitialPositionEnabled
        {
            get { return _setInitialPositionEnabled; }
            set
            {
                if (_setInitialPositionEnabled == value) return;
                _setInitialPositionEnabled = value;
                OnPropertyChanged("SetInitialPositionEnabled");
            }
        }

        private bool _referencedComponentSelectionEnabled;
        public bool ReferencedComponentSelectionEnabled
        {
            get { return _referencedComponentSelectionEnabled; }
            set
            {
                if (_referencedComponentSelectionEnabled == value) return;
                _referencedComponentSelectionEnabled = value;
                OnPropertyChanged("ReferencedComponentSelectionEnabled");
            }
        }

        private string _referencedComponentName;
        /// <summary>
        /// String == compares by value, so null to null stays silent, but null to an empty string
        /// raises the event.
        /// </summary>
        public string ReferencedComponentName
        {
            get { return _referencedComponentName; }
            set
            {
                if (_referencedComponentName == value) return;
                _referencedComponentName = value;
                OnPropertyChanged("ReferencedComponentName");
            }
        }

        private bool _legacyControlsVisible;
        /// <summary>
        /// Starts false like the other flags; only CanEdit starts true.
        /// </summary>
        public bool LegacyControlsVisible
        {
            get { return _legacyControlsVisible; }
            set
            {
                if (_legacyControlsVisible == value) return;
                _legacyControlsVisible = value;
                OnPropertyChanged("LegacyControlsVisible");
            }
        }

        /// <summary>
        /// The only flag initialised to true, so editing is allowed until a caller turns it off.
        /// </summary>
        private bool _canEdit = true;

        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                if (_canEdit == value) return;
                _canEdit = value;
                OnPropertyChanged("CanEdit");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name must match the property name exactly, or bound controls silently stop updating.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if the last subscriber detaches.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
