/*
 * Models a selection button: it tracks how many elements are picked, whether it counts as filled,
 * required or in commit error, and which of its filters is active. Setters raise property-changed
 * notices for the view, and the count, filled, required and commit-error setters each recompute
 * ErrorState. Becoming active registers the button with the root panel, while clicks, clearing and
 * colour lookups go out to the root as notify events. The owned Filters collection keeps each
 * filter's Owner link and the active filter in step as items come and go.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Autodesk.UIModel.Util;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMSelectButton")]
    public class UIMSelectButton : UIMButton
    {
		public const string IsActivePropertyName    = "IsActive";                
		public const string ActiveFilterPropertyName	= "ActiveFilter";
		public const string ShowSelectionColorPropertyName	= "ShowSelectionColor";
		public const string SelectionColorPropertyName	= "SelectionColor";
		public const string FilledPropertyName		= "Filled";
		public const string RequiredPropertyName		= "Required";
		public const string CommitErrorPropertyName   = "CommitError";
		public const string SelectionCountPropertyName	= "SelectionCount";
		public const string ShowSelectionCountPropertyName = "ShowSelectionCount";
		public const string ArrowImageVisibilityPropertyName = "ArrowImageVisibility";
		public const string GuidancePropertyName		= "Guidance";
		
		public UIMSelectButton()
		{
			Template = UITemplate.SelectButtonDefault;
            ClearSelectionCommand = new UIMRelayCommand(ClearSelection);
            this.InPreset = false;  // a UIMButton by default is in preset. Since value control don't include value, so it's not in preset, so re-set it.

			// Filters added after this subscription get this button as Owner, and the first one
			// becomes the active filter.
			_Filters.CollectionChanged += _Items_CollectionChanged;
		}

		// IDisposable
		protected override void DisposeManagedResources()
		{
			// The handler is detached first, then every owned filter is disposed before the base
			// releases its own resources.
			_Filters.CollectionChanged -= _Items_CollectionChanged;
			foreach (UIMItem item  in _Filters)
				item.Dispose();

			base.DisposeManagedResources();
		}

		/// <summary>
		/// Added items must be UIMSelectButtonFilter, since the cast throws otherwise, and get this
		/// button as Owner; removed ones lose their Owner, and removing the active filter empties
		/// the active slot. Afterwards, with no active filter and items left, the first item
		/// becomes active, e.g. removing the active second of three filters activates the first.
		/// </summary>
		private void _Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
			if (e.NewItems != null)
            {
				foreach (Object obj in e.NewItems)
                {
					UIMSelectButtonFilter filter = (UIMSelectButtonFilter)obj;
					filter.Owner = this;
                }
            }
			if (e.OldItems != null)
            {
				foreach (UIMSelectButtonFilter filter in e.OldItems)
                {
					if (_ActiveFilter == filter)
						_ActiveFilter = null;
					filter.Owner = null;
                }
            }
			if (_ActiveFilter == null && _Filters.Count > 0)
            {
				ActiveFilter = _Filters[0] as UIMSelectButtonFilter;
            }
        }

        /// <summary>
        /// This override does not call the base, so when IsActivatableInContainer is true a click
        /// does nothing here.
        /// </summary>
        protected override void _OnClicked(Object parameter)
        {
            if (!IsActivatableInContainer)
            {
                root_Fire_NotifyEvent(EUIMNotifyCode.SelectButtonClicked, null, null);
            }
        }

		/// <summary>
		/// Goes through the IsActive property so the activation side effect and the property notice
		/// both run.
		/// </summary>
		public override void SetIsActive(Boolean bActive)
		{
			this.IsActive = bActive;
		}

        public Boolean IsActive
        {
            get { return _IsActive; }
            // Only a real change runs _OnIsActiveChanged, and the notice is raised after it.
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    _OnIsActiveChanged();
                    _NotifyPropertyChanged(IsActivePropertyName);
                }
            }
        }

		/// <summary>
		/// Both the old and the new filter raise their IsActive notice, because each filter
		/// computes IsActive by comparing itself with this property.
		/// </summary>
		public UIMSelectButtonFilter ActiveFilter
        {
			get { return _ActiveFilter; }
			set
            {
				if (_ActiveFilter != value)
                {
					UIMSelectButtonFilter oldValue = _ActiveFilter;
					_ActiveFilter = value;
					if (oldValue != null)
						oldValue.Notify_IsActiveChanged();
					if (_ActiveFilter != null)
						_ActiveFilter.Notify_IsActiveChanged();
					_NotifyPropertyChanged(ActiveFilterPropertyName);
                }
            }
        }

		/// <summary>
		/// Managed disposal also disposes the active filter before the base dispose runs.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
            {
				_ActiveFilter?.Dispose();
			}
			base.Dispose(disposing);
		}


		public UIMSelectButtonPrompt Prompt { get; set; }

		/// <summary>
		/// Null means no user override, so ShowSelectionColor falls back to the filled state; the
		/// ShowSelectionColor notice is raised only when the computed value differs before and
		/// after the write.
		/// </summary>
		public Boolean? UserShowSelectorColor
		{
			get { return _userShowSelectionColor; }
			set
            {
				if (_userShowSelectionColor != value)
                {
					Boolean bOriginalShown = this.ShowSelectionColor;
					_userShowSelectionColor = value;
					if (bOriginalShown != this.ShowSelectionColor)
						_NotifyPropertyChanged(ShowSelectionColorPropertyName);
                }
            }
		}

		/// <summary>
		/// False whenever there is no selection brush; otherwise a user override wins, else it
		/// follows Filled, e.g. brush set, no override and SelectionCount 2 gives true.
		/// </summary>
		public Boolean ShowSelectionColor
        {
			get
            {
				if (_SelectionColor == null)
					return false;

				if (UserShowSelectorColor != null)
					return (Boolean) UserShowSelectorColor;

				return this.Filled == UIMSelectButtonFilledState.Filled;
            }
        }

		public UIMSelectButtonColorIndex? SelectionColorIndex { get; set; }

		public SolidColorBrush SelectionColor
        {
			get { return _SelectionColor; }
			set
            {
				if (_SelectionColor != value)
                {
					_SelectionColor = value;
					_NotifyPropertyChanged(SelectionColorPropertyName);
                }
            }
        }

        /// <summary>
        /// Filled is derived: a positive SelectionCount makes it Filled whatever the stored state,
        /// e.g. count 3 with _Filled NotFilled reads Filled. The setter stores only the explicit
        /// state, so setting NotFilled shows no change while the count is positive.
        /// </summary>
        public UIMSelectButtonFilledState Filled
        {
			get
            {
				if ( _SelectionCount>0 || _Filled == UIMSelectButtonFilledState.Filled )
					return UIMSelectButtonFilledState.Filled;
				
				return UIMSelectButtonFilledState.NotFilled;
            }
            set
            {
                if (_Filled != value)
                {
                    _Filled = value;
                    this.UpdateErrorState();
                    // Guidance and ShowSelectionColor are raised too, since both the caption and
                    // the colour depend on the filled state.
                    _NotifyPropertyChanged(FilledPropertyName, GuidancePropertyName, ShowSelectionColorPropertyName);
                }
            }
        }

		public UIMSelectButtonRequiredState Required
        {
            get { return _Required; }
            set
            {
				if ( _Required != value )
                {
					_Required = value;
					this.UpdateErrorState();
					_NotifyPropertyChanged(RequiredPropertyName);
                }
            }
        }

        public Boolean CommitError
        {
            get { return _CommitError; }
            set
            {
                if (_CommitError != value)
                {
                    _CommitError = value;
                    this.UpdateErrorState();
                    _NotifyPropertyChanged(CommitErrorPropertyName);
                }
            }
        }

        /// <summary>
        /// ShowSelectionColor is sampled before the write because Filled, and with it the colour,
        /// derives from the count; e.g. 0 to 1 with no override and no stored fill turns the colour
        /// on and raises that notice.
        /// </summary>
        public Int32 SelectionCount
        {
            get { return _SelectionCount; }
            set
            {
                if (_SelectionCount != value)
                {
                    bool bOriginalShown = this.ShowSelectionColor;
                    _SelectionCount = value;
                    this.UpdateErrorState();
                    _NotifyPropertyChanged( SelectionCountPropertyName, FilledPropertyName, GuidancePropertyName);
                    if (bOriginalShown != this.ShowSelectionColor)
                        _NotifyPropertyChanged(ShowSelectionColorPropertyName);
                }
            }
        }

		public Boolean ShowSelectionCount
        {
			get { return _ShowSelectionCount; }
			set
            {
				if ( _ShowSelectionCount != value )
                {
					_ShowSelectionCount = value;
					_NotifyPropertyChanged(ShowSelectionCountPropertyName);
                }
            }
        }

		public Visibility ArrowImageVisibility
        {
			get { return _ArrowImageVisibility; }
			set
            {
				if ( _ArrowImageVisibility != value )
                {
					_ArrowImageVisibility = value;
					_NotifyPropertyChanged(ArrowImageVisibilityPropertyName);
                }
            }
        }

		public UIMSelectButtonGuidance Guidance
        {
			get { return _Guidance; }
			set
            {
				if ( _Guidance != value )
                {
					_Guidance = value;
					_NotifyPropertyChanged(GuidancePropertyName);
                }
            }
        }

        /// <summary>
        /// Only activation is propagated, by recording this button as the root panel's
        /// ActiveSelectButton; turning IsActive off leaves that record untouched.
        /// </summary>
        protected void _OnIsActiveChanged()
        {
            if (IsActive)
            {
                UIMCmdPanel root = this.GetRoot();
                if (root != null)
                {
                    root.ActiveSelectButton = this;
                }
            }
        }

        /// <summary>
        /// Visits the base item tree, then each filter and whatever that filter's own ForEach
        /// walks.
        /// </summary>
        public override void ForEach(Action<UIMItem> action)
        {
			base.ForEach(action);

			_Filters_ForEach(action);
		}
		private void _Filters_ForEach(Action<UIMItem> action)
		{
			foreach (UIMItem item in _Filters)
				item.ForEach(action);
		}

		/// <summary>
		/// Error requires all three: a failed commit, a required button and no fill; e.g.
		/// CommitError true and Required with SelectionCount 1 stays Normal.
		/// </summary>
		private void UpdateErrorState()
        {
			Boolean bError = this.CommitError && Filled == UIMSelectButtonFilledState.NotFilled && Required == UIMSelectButtonRequiredState.Required;
			this.ErrorState = bError ? UIMErrorState.Error : UIMErrorState.Normal;
        }

		/// <summary>
		/// After the base setup, applies the select-button metadata: guidance through
		/// Guidance.Apply, the prompt only when it has text, and the colour index, whose brush is
		/// resolved at once and is null if the button has no root yet.
		/// </summary>
		public override void SetupUI(UIMItemMeta meta)
		{
			base.SetupUI(meta);

			UIMSelectButtonMeta sbmeta = meta as UIMSelectButtonMeta;
			if ( sbmeta!=null )
			{
				if ( sbmeta.Guidance != null )
					sbmeta.Guidance.Apply(this);
				if ( ! UIMSelectButtonPrompt.IsNullOrEmpty(sbmeta.Prompt) )
					Prompt = sbmeta.Prompt;

                SelectionColorIndex = sbmeta.SelectionColorIndex;

				if ( sbmeta.SelectionColorIndex != null )
					SelectionColor = GetSelectionColorFromIndex( sbmeta.SelectionColorIndex.Value );
			}
		}

		public UIMRelayCommand ClearSelectionCommand { get; private set; }

        public Boolean HideClrBtn { get; set; }

        /// <summary>
        /// Resets the count and the stored fill state, which clears Filled and may turn the
        /// selection colour off, then activates the button and tells the root the selection was
        /// cleared. A ButtonClicked event follows only when the button was inactive before, so
        /// clearing an inactive button also acts like clicking it.
        /// </summary>
        protected virtual void ClearSelection(Object parameter)
        {
            SelectionCount = 0;
            Filled = UIMSelectButtonFilledState.NotFilled;

			Boolean wasActive = _IsActive;

			IsActive = true;
            root_Fire_NotifyEvent(EUIMNotifyCode.SelectionCleared, null, null);

			if (! wasActive)
				root_Fire_NotifyEvent(EUIMNotifyCode.ButtonClicked, null, null);
        }

		/// <summary>
		/// The index goes to the root as its integer value in decimal text inside a
		/// SelectButtonGetColor event, and whatever args.Value holds afterwards becomes a brush
		/// through ColorUtil.RGBAToBrush. Without a root the result is null.
		/// </summary>
		private SolidColorBrush GetSelectionColorFromIndex(UIMSelectButtonColorIndex colorIndex)
		{ 
			if (this.GetRoot() == null)
				return null;

			UIMNotifyEventParameterOutput<UInt32, string> args = new UIMNotifyEventParameterOutput<UInt32, string>();
			args.Parameter = ((Int32)colorIndex).ToString();
			this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.SelectButtonGetColor, this, null, args);
			return ColorUtil.RGBAToBrush(args.Value);
		}

        public UIMItemCollection Filters
        {
            get { return _Filters; }
		}

		/// <summary>
		/// Only a blank button is made here; CopyValues carries the state across.
		/// </summary>
		public override UIMItem CopyConstructor()
        {
            UIMSelectButton newItem = new UIMSelectButton();
			return newItem;
        }

		/// <summary>
		/// Filled is copied as the derived value, so a source filled only by its count gives a copy
		/// whose stored state is Filled. If this button has a colour index but no brush yet, the
		/// brush is resolved and stored on this button first so the copy receives it.
		/// </summary>
		public override void CopyValues(ref UIMItem newItem)
		{
			base.CopyValues(ref newItem);

            UIMSelectButton newSelectButton = newItem as UIMSelectButton;
			if (newSelectButton != null)
			{
				newSelectButton.ShowSelectionCount = this.ShowSelectionCount;
				newSelectButton.Filled = this.Filled;
				newSelectButton.Required = this.Required;
				newSelectButton.Guidance = this.Guidance;

				if (this.SelectionColorIndex != null && SelectionColor == null)
					SelectionColor = GetSelectionColorFromIndex(this.SelectionColorIndex.Value);

				newSelectButton.SelectionColor = this.SelectionColor;
				newSelectButton.SelectionColorIndex = this.SelectionColorIndex;
			}
        }

		/// <summary>
		/// Of all notify codes, only SelectionCleared is passed on to the container.
		/// </summary>
		public override Boolean NeedNotifyContainer(EUIMNotifyCode code)
        {
			return code == EUIMNotifyCode.SelectionCleared;
        }

		/// <summary>
		/// Orders select buttons by SelectionCount; any other item, or null, throws
		/// InvalidOperationException.
		/// </summary>
		public override Int32 CompareTo(UIMItem other)
        {
			UIMSelectButton otherSelectButton = other as UIMSelectButton;
			if (otherSelectButton != null)
                return this.SelectionCount.CompareTo(otherSelectButton.SelectionCount);
			else
				throw new InvalidOperationException();
		}

		/// <summary>
		/// The resort key names the SelectionCount property, the same value CompareTo orders by.
		/// </summary>
		public override Object GetResortKey()
        {
			return UIMSelectButton.SelectionCountPropertyName;
        }

		public Boolean? _userShowSelectionColor;
		private SolidColorBrush _SelectionColor;
		private UIMSelectButtonFilledState _Filled;
		private UIMSelectButtonRequiredState _Required;
        private Boolean _CommitError;
		private Int32 _SelectionCount;
		private Boolean _ShowSelectionCount;
		private Visibility _ArrowImageVisibility = Visibility.Hidden;
		private Boolean _IsActive;
		/// <summary>
		/// Owned filter items; the CollectionChanged handler set up in the constructor keeps their
		/// Owner links and the active filter in step.
		/// </summary>
		private UIMItemCollection _Filters = new UIMItemCollection();
		private UIMSelectButtonFilter _ActiveFilter;
		private UIMSelectButtonGuidance _Guidance;
    }
}
