/*
 * Pairs a WPF CheckBox subclass with a custom UI Automation peer, so automation clients see the
 * class name "UIMCheckBoxControl" and can read and change its toggle state. The peer's Toggle
 * calls AutomationClick, which runs the control's OnClick, the same path a user click takes.
 * OnClick runs before the base class flips the value. When an InvokePatternOnInvoked listener
 * exists, it raises a ToggleState property-changed event built from the current value and its
 * predicted opposite.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.CodeDom.Compiler;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel
{
    internal class CheckBoxCommonAutomationPeer : AdToggleButtonAutomationPeerBase, IToggleProvider
    {
        public CheckBoxCommonAutomationPeer(UIMCheckBoxControl owner) : base(owner)
        { }

        protected override string GetClassNameCore()
        {
            return "UIMCheckBoxControl";
        }

        protected override string GetAutomationIdCore()
        {
            return GetAutomationIdCoreBase(Owner as UIMCheckBoxControl);
        }

        //
        // implementing IToggleProvider interface
        //
        void IToggleProvider.Toggle()
        {
            if (!IsEnabled())
            {
                // Toggling a disabled control through automation throws ElementNotEnabledException
                // instead of changing its state.
                throw new ElementNotEnabledException();
            }

            ((UIMCheckBoxControl)Owner).AutomationClick();
        }

        ToggleState IToggleProvider.ToggleState
        {
            get
            {
                UIMCheckBoxControl controlPeer = (UIMCheckBoxControl)Owner;
                // The nullable value is mapped to a ToggleState by the base peer's
                // ConvertToToggleState.
                return this.ConvertToToggleState(controlPeer.IsChecked);
            }
        }
        //
        // implementing IToggleProvider interface end
        //

        protected internal void RaiseToggleStatePropertyChangedEvent2(Nullable<Boolean> oldValue, Nullable<Boolean> newValue)
        {
            if (oldValue != newValue)
            {
                RaisePropertyChangedEvent(
                    TogglePatternIdentifiers.ToggleStateProperty,
                    ConvertToToggleState(oldValue),
                    ConvertToToggleState(newValue));
            }
        }
    }

    public class UIMCheckBoxControl : System.Windows.Controls.CheckBox
    {
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new CheckBoxCommonAutomationPeer(this);
        }

        public void AutomationClick()
        {
            this.OnClick();
        }

        protected override void OnClick()
        {
            // The event is only built when some automation client listens for
            // InvokePatternOnInvoked events.
            if (AutomationPeer.ListenerExists(AutomationEvents.InvokePatternOnInvoked))
            {
                CheckBoxCommonAutomationPeer peer = UIElementAutomationPeer.CreatePeerForElement(this) as CheckBoxCommonAutomationPeer;
                if (null != peer)
                {
                    // An indeterminate (null) state raises no event, because the next state cannot
                    // be predicted as !previous; for example, false predicts true.
                    if (this.IsChecked.HasValue)
                    {
                        Boolean previous = this.IsChecked.Value;
                        peer.RaiseToggleStatePropertyChangedEvent2(previous, !previous);
                    }
                }
            }

            base.OnClick();
        }
    }
}
