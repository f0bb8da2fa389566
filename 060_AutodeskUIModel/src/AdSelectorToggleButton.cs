/*
 * Three toggle-button controls and their UI Automation peers. AdSelectorToggleButton exposes the
 * Invoke pattern: an automation invoke queues a click on the dispatcher, and a user click raises
 * the invoked event before clicking. AdToggleButton and AdRowToggleButton share a peer base that
 * exposes the Toggle pattern, builds automation ids of the form prefix_id from a UIMToggleButton
 * data context and converts bool? into ToggleState. Each control creates its own peer in
 * OnCreateAutomationPeer, and each automation entry point calls the ToggleButton base method
 * directly, so the control's own override is skipped. AdRowToggleButton can ignore user toggles
 * through IsRowClickable while automation still toggles it.
 */
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Autodesk.UIModel
{
	public sealed class AdSelectorToggleButonAutomationPeer:
		System.Windows.Automation.Peers.ButtonBaseAutomationPeer,
		System.Windows.Automation.Provider.IInvokeProvider
	{
		void System.Windows.Automation.Provider.IInvokeProvider.Invoke()
		{
			// Invoking a disabled button is refused with ElementNotEnabledException, as UI
			// Automation expects.
			if (!base.IsEnabled()) {
				throw new System.Windows.Automation.ElementNotEnabledException();
			}
			// BeginInvoke queues the click at Input priority instead of running it inline, so
			// Invoke returns to the automation client before click handlers run.
			base.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new System.Windows.Threading.DispatcherOperationCallback(delegate(object param)
			{
				((base.Owner as Autodesk.UIModel.AdSelectorToggleButton)!).AutomationToggleButtonClick();
				// The callback type needs an object result; nothing here reads it.
				return null;
			}), null);
		}
		
		// Methods
		protected override string GetClassNameCore()
		{
			return "AdSelectorToggleButton";
		}
		
		public override object GetPattern(System.Windows.Automation.Peers.PatternInterface patternInterface)
		{
			// Returning this exposes the IInvokeProvider implemented above; every other pattern
			// comes from the base peer.
			if (patternInterface == System.Windows.Automation.Peers.PatternInterface.Invoke) {
				return this;
			}
			return base.GetPattern(patternInterface);
		}
		
		protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
		{
			return System.Windows.Automation.Peers.AutomationControlType.Button;
		}
		
		protected override string GetAutomationIdCore()
		{
			// The Id of a UIMSelectorItem data context is the automation id, with its Text used
			// when Id is null or empty; any other owner or data context falls back to the base id.
			Autodesk.UIModel.AdSelectorToggleButton toggleButton = base.Owner as Autodesk.UIModel.AdSelectorToggleButton;
			if (toggleButton != null) {
				UIMSelectorItem uim = toggleButton.DataContext as UIMSelectorItem;
				if (uim != null) {
					if (string.IsNullOrEmpty(uim.Id)) {
						return uim.Text;
					}
					return uim.Id;
				}
			}
			return base.GetAutomationIdCore();
		}
		
		// Constructors and Destructors
		public AdSelectorToggleButonAutomationPeer(AdSelectorToggleButton owner) : base(owner)
		{
		}
	}
	
	public class AdSelectorToggleButton:
		System.Windows.Controls.Primitives.ToggleButton
	{
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			return new AdSelectorToggleButonAutomationPeer(this);
		}
		
		public void AutomationToggleButtonClick()
		{
			// Calling ToggleButton.OnClick directly skips the override below, so an automation
			// invoke does not raise InvokePatternOnInvoked itself.
			base.OnClick();
		}
		
		
		protected override void OnClick()
		{
			// The peer is only looked up or created when some automation client listens for
			// invoked events.
			if (System.Windows.Automation.Peers.AutomationPeer.ListenerExists(System.Windows.Automation.Peers.AutomationEvents.InvokePatternOnInvoked)) {
				AdSelectorToggleButonAutomationPeer adToggleButonAutomationPeer = System.Windows.Automation.Peers.UIElementAutomationPeer.CreatePeerForElement(this) as AdSelectorToggleButonAutomationPeer;
				if (adToggleButonAutomationPeer != null) {
					adToggleButonAutomationPeer.RaiseAutomationEvent(System.Windows.Automation.Peers.AutomationEvents.InvokePatternOnInvoked);
				}
			}
			base.OnClick();
		}
	}
	
	public class AdToggleButtonAutomationPeerBase:
		System.Windows.Automation.Peers.ButtonBaseAutomationPeer
	{
		 // Methods
		protected override string GetClassNameCore()
		{
			return "AdToggleButtonBase";
		}
		
		protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
		{
			return System.Windows.Automation.Peers.AutomationControlType.Button;
		}
		
		public override object GetPattern(System.Windows.Automation.Peers.PatternInterface patternInterface)
		{
			// Returning this for Toggle relies on the subclass implementing IToggleProvider, as
			// both subclasses here do; this class itself does not.
			if (patternInterface == System.Windows.Automation.Peers.PatternInterface.Toggle) {
				return this;
			}
			return base.GetPattern(patternInterface);
		}
		
		protected internal string GetAutomationIdCoreBase(System.Windows.Controls.Primitives.ToggleButton button)
		{
			UIMToggleButton uim = button?.DataContext as UIMToggleButton;
			if (uim != null) {
				// Example: a null prefix with Id Bold gives PropertyPanel_Bold; prefix Grid with
				// an empty Id and Text Show gives Grid_Show.
				string string_ = (uim.AutomationIdPrefix == null) ? "PropertyPanel_{0}" : (uim.AutomationIdPrefix + "_{0}");
				if (string.IsNullOrEmpty(uim.Id)) {
					return string.Format(string_, uim.Text);
				}
				return string.Format(string_, uim.Id);
			}
			// A null button or a data context that is not a UIMToggleButton yields the base
			// automation id.
			return base.GetAutomationIdCore();
		}

		protected internal void RaiseToggleStatePropertyChangedEvent(bool? oldValue, bool? newValue)
		{
			// Equal values raise nothing, so null to null or true to true is silent.
			if (oldValue != newValue)
			{
				base.RaisePropertyChangedEvent(System.Windows.Automation.TogglePatternIdentifiers.ToggleStateProperty, ConvertToToggleState(oldValue), ConvertToToggleState(newValue));
			}
		}

		/// <summary>
		/// true maps to On, false to Off and null to Indeterminate.
		/// </summary>
		protected internal System.Windows.Automation.ToggleState ConvertToToggleState(bool? value)
		{
			if (value.HasValue)
			{
				if (!value.GetValueOrDefault())
				{
					return System.Windows.Automation.ToggleState.Off;
				}
				return System.Windows.Automation.ToggleState.On;
			}
			return System.Windows.Automation.ToggleState.Indeterminate;
		}
		
		// Constructors and Destructors
		public AdToggleButtonAutomationPeerBase(System.Windows.Controls.Primitives.ToggleButton owner) : base(owner)
		{
		}
	}
	
	public sealed class AdToggleButtonAutomationPeer:
		Autodesk.UIModel.AdToggleButtonAutomationPeerBase,
		System.Windows.Automation.Provider.IToggleProvider
	{
		protected override string GetClassNameCore()
		{
			return "AdToggleButton";
		}

		protected override string GetAutomationIdCore()
		{
			return this.GetAutomationIdCoreBase(base.Owner as AdToggleButton);
		}

		void System.Windows.Automation.Provider.IToggleProvider.Toggle()
		{
			// After the enabled check, AutomationClick toggles through ToggleButton.OnClick,
			// skipping AdToggleButton.OnClick and its toggle-state event.
			if (!base.IsEnabled())
			{
				throw new System.Windows.Automation.ElementNotEnabledException();
			}
			(base.Owner as AdToggleButton)!.AutomationClick();
		}

		System.Windows.Automation.ToggleState System.Windows.Automation.Provider.IToggleProvider.ToggleState
		{
			get
			{
				ToggleButton toggleButton = this.Owner as AdToggleButton;
				// The state is read live from the owner's IsChecked on each call.
				return this.ConvertToToggleState(toggleButton!.IsChecked);
			}
		}

		public AdToggleButtonAutomationPeer(AdToggleButton owner) : base(owner)
		{
		}
	}

	public class AdToggleButton:
		System.Windows.Controls.Primitives.ToggleButton
	{
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new AdToggleButtonAutomationPeer(this);
		}

		public void AutomationClick()
		{
			base.OnClick();
		}
		
		protected override void OnClick()
		{
			// Before the click, the toggle-state change is reported from the current value to its
			// negation: false gives Off to On, true gives On to Off, and an indeterminate (null)
			// state reports nothing.
			if (AutomationPeer.ListenerExists(AutomationEvents.InvokePatternOnInvoked))
			{
				// CreatePeerForElement returns this element's peer, creating it through
				// OnCreateAutomationPeer when needed.
				AdToggleButtonAutomationPeer adToggleButtonAutomationPeer = (UIElementAutomationPeer.CreatePeerForElement(this) as AdToggleButtonAutomationPeer);
				if (adToggleButtonAutomationPeer != null && base.IsChecked.HasValue)
				{
					bool value = base.IsChecked!.Value;
					adToggleButtonAutomationPeer.RaiseToggleStatePropertyChangedEvent(new bool?(value), new bool?(!value));
				}
			}
			// ToggleButton.OnClick then flips IsChecked and raises Click.
			base.OnClick();
		}
		
		protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			System.Windows.Input.Key key = e.Key;
			// Enter is swallowed here, so it never reaches the base key handling.
			if (key == System.Windows.Input.Key.Enter) {
				return;
			}
			base.OnKeyDown(e);
		}
	}
	public sealed class AdRowToggleButtonAutomationPeer:
		Autodesk.UIModel.AdToggleButtonAutomationPeerBase,
		System.Windows.Automation.Provider.IToggleProvider
	{
		protected override string GetClassNameCore()
		{
			return "AdRowToggleButton";
		}
		
		protected override string GetAutomationIdCore()
		{
			return this.GetAutomationIdCoreBase(base.Owner as Autodesk.UIModel.AdRowToggleButton);
		}

		void System.Windows.Automation.Provider.IToggleProvider.Toggle()
		{
			// After the enabled check, AutomationToggle flips the state even when IsRowClickable
			// is set.
			if (!base.IsEnabled())
			{
				throw new System.Windows.Automation.ElementNotEnabledException();
			}
			(base.Owner as Autodesk.UIModel.AdRowToggleButton)!.AutomationToggle();
		}

		System.Windows.Automation.ToggleState System.Windows.Automation.Provider.IToggleProvider.ToggleState
		{
			get
			{
				Autodesk.UIModel.AdRowToggleButton toggleButton = this.Owner as Autodesk.UIModel.AdRowToggleButton;
				return this.ConvertToToggleState(toggleButton!.IsChecked);
			}
		}
		
		// Constructors and Destructors
		public AdRowToggleButtonAutomationPeer(Autodesk.UIModel.AdRowToggleButton owner) : base(owner)
		{
		}
	}
	
	public class AdRowToggleButton:
		System.Windows.Controls.Primitives.ToggleButton
	{
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			return new Autodesk.UIModel.AdRowToggleButtonAutomationPeer(this);
		}
		
		// States
		public static readonly System.Windows.DependencyProperty IsRowClickableProperty = System.Windows.DependencyProperty.Register("IsRowClickable", typeof(bool), typeof(Autodesk.UIModel.AdRowToggleButton), new System.Windows.PropertyMetadata(false));

		/// <summary>
		/// Defaults to false; when true, OnToggle ignores user toggles while AutomationToggle still
		/// works.
		/// </summary>
		public bool IsRowClickable
		{
			get
			{
				return (bool)base.GetValue(Autodesk.UIModel.AdRowToggleButton.IsRowClickableProperty);
			}
			set
			{
				base.SetValue(Autodesk.UIModel.AdRowToggleButton.IsRowClickableProperty, value);
			}
		}

		protected override void OnChecked(System.Windows.RoutedEventArgs e)
		{
			if (System.Windows.Automation.Peers.AutomationPeer.ListenerExists(System.Windows.Automation.Peers.AutomationEvents.InvokePatternOnInvoked))
			{
				// FromElement only returns a peer that already exists, so no peer is created here.
				Autodesk.UIModel.AdRowToggleButtonAutomationPeer adRowToggleButtonAutomationPeer = (System.Windows.Automation.Peers.UIElementAutomationPeer.FromElement(this) as Autodesk.UIModel.AdRowToggleButtonAutomationPeer);
				if (adRowToggleButtonAutomationPeer != null)
				{
					Autodesk.UIModel.AdRowToggleButtonAutomationPeer toggleButtonAutomationPeer = adRowToggleButtonAutomationPeer;
					// OnChecked runs after IsChecked is set, so the previous state is rebuilt by
					// negation: now true gives a reported change from false to true; the local
					// named newValue is the old value and is passed first.
					bool? isChecked = base.IsChecked;
					bool? isChecked2 = base.IsChecked;
					bool? newValue = (isChecked2 != null) ? new bool?(isChecked2.GetValueOrDefault() == false) : null;
					toggleButtonAutomationPeer.RaiseToggleStatePropertyChangedEvent(newValue, isChecked);
				}
			}
			base.OnChecked(e);
		}

		protected override void OnUnchecked(System.Windows.RoutedEventArgs e)
		{
			if (System.Windows.Automation.Peers.AutomationPeer.ListenerExists(System.Windows.Automation.Peers.AutomationEvents.InvokePatternOnInvoked))
			{
				Autodesk.UIModel.AdRowToggleButtonAutomationPeer adRowToggleButtonAutomationPeer = (System.Windows.Automation.Peers.UIElementAutomationPeer.FromElement(this) as Autodesk.UIModel.AdRowToggleButtonAutomationPeer);
				if (adRowToggleButtonAutomationPeer != null)
				{
					Autodesk.UIModel.AdRowToggleButtonAutomationPeer toggleButtonAutomationPeer = adRowToggleButtonAutomationPeer;
					// Same rebuild as in OnChecked: now false gives a reported change from true to
					// false.
					bool? isChecked = base.IsChecked;
					bool? isChecked2 = base.IsChecked;
					bool? newValue = (isChecked2 != null) ? new bool?(isChecked2.GetValueOrDefault() == false) : null;
					toggleButtonAutomationPeer.RaiseToggleStatePropertyChangedEvent(newValue, isChecked);
				}
			}
			base.OnUnchecked(e);
		}
		
		protected override void OnToggle()
		{
			// A row-clickable button keeps its state on user clicks; ToggleButton.OnClick still
			// raises Click after this returns.
			if (this.IsRowClickable)
			{
				return;
			}
			base.OnToggle();
		}
		
		public void AutomationToggle()
		{
			// Calls ToggleButton.OnToggle directly, bypassing the IsRowClickable check above, and
			// raises no Click.
			base.OnToggle();
		}
	}
}
