/*
 * A filter option owned by a select button: its active state is read from and written to the
 * owner's ActiveFilter, and activation requests reach the owner's root as an ActivateFilter event.
 */
using System;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    public class UIMSelectButtonFilter : UIMItem
    {
        public const string IsActivePropertyName = "IsActive";

		public UIMSelectButtonFilter()
		{
			ActivateCommand = new UIMRelayCommand(_OnActivated);
		}

		public UIMSelectButton Owner { get; internal set; }

		public Boolean IsActive
        {
			get
            {
				if (Owner == null)
					return false;
				return Owner.ActiveFilter == this;
            }
			// Setting true with an owner makes this the active filter; setting false, or having no
			// owner, does nothing.
			set
            {
				if (Owner != null && value)
					Owner.ActiveFilter = this;
            }
        }

		internal void Notify_IsActiveChanged()
        {
			_NotifyPropertyChanged(IsActivePropertyName);
        }

        public ICommand ActivateCommand { get; private set; }
        private void _OnActivated(Object parameter)
        {
            if (Owner != null)
                Owner.root_Fire_NotifyEvent(EUIMNotifyCode.ActivateFilter, null, null);
        }
    }

	// As a place holder in visual tree
	public class UIMSelectButtonFiltersPlaceHolder : UIMItem
    {
	}
}
