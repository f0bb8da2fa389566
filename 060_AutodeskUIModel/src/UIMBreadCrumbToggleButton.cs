/*
 * A toggle button shown for a breadcrumb item. A press records a click on the item and starts
 * renaming when the item is already active. Its automation peer exposes Invoke and Toggle: Invoke
 * queues the plain click on the dispatcher, while Toggle runs the press action directly when the
 * button is visible. The reported toggle state follows the button's visibility, not IsChecked, and
 * visibility changes on an editable item raise the matching ToggleState change to automation
 * clients.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Autodesk.UIModel
{
    #region Automation
    public sealed class UIMBreadCrumbToggleButtonAutomationPeer : ButtonBaseAutomationPeer, IInvokeProvider, IToggleProvider
    {
        public UIMBreadCrumbToggleButtonAutomationPeer(UIMBreadCrumbToggleButton owner) : base(owner)
        {
        }

        protected override String GetClassNameCore()
        {
            return "UIMBreadCrumbToggleButton";
        }

        protected override string GetAutomationIdCore()
        {
            var dataContext = ((UIMBreadCrumbToggleButton)this.Owner).DataContext as UIMBreadCrumbItem;
            if (dataContext != null)
            {
                String itemName = String.IsNullOrEmpty(dataContext.Id) ? dataContext.Text : dataContext.Id;
                return String.Format(dataContext.AutomationIdFormat, itemName + "_ToggleButton");
            }
            return base.GetAutomationIdCore();
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Both patterns are served by this peer itself; any other request goes to
            // ButtonBaseAutomationPeer.
            if (patternInterface == PatternInterface.Invoke)
            {
                return this;
            }
            else if (patternInterface == PatternInterface.Toggle)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }

        void IInvokeProvider.Invoke()
        {
            if (!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            // The click is queued at Input priority, so Invoke returns before the click runs;
            // AutomationPeerOnClick calls the base click and skips the InvokePatternOnInvoked
            // event that OnClick raises.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new DispatcherOperationCallback(
                delegate (Object param)
                {
                    ((UIMBreadCrumbToggleButton)Owner).AutomationPeerOnClick();
                    return null;
                }), null);
        }

        /// <summary>
        /// Unlike Invoke, Toggle calls the button directly without queuing.
        /// </summary>
        void IToggleProvider.Toggle()
        {
            if (!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            ((UIMBreadCrumbToggleButton)Owner).AutomationPeerOnToggle();
        }

        ToggleState IToggleProvider.ToggleState
        {
            get
            {
                // Visible reports On and any other state Off; IsVisible is never null, so
                // Indeterminate does not arise here.
                return UIMBreadCrumbToggleButtonAutomationPeer.ConvertToToggleState(((UIMBreadCrumbToggleButton)Owner).IsVisible);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RaiseToggleStatePropertyChangedEvent(Boolean? oldValue, Boolean? newValue)
        {
            // Equal values raise nothing; Indeterminate comes only from null.
            if (oldValue != newValue)
            {
                RaisePropertyChangedEvent(TogglePatternIdentifiers.ToggleStateProperty, ConvertToToggleState(oldValue), ConvertToToggleState(newValue));
            }
        }

        private static ToggleState ConvertToToggleState(Boolean? value)
        {
            if (value.HasValue)
            {
                return value.GetValueOrDefault() ? ToggleState.On : ToggleState.Off;
            }
            return ToggleState.Indeterminate;
        }
    }
    #endregion

    #region UIMBreadCrumbToggleButton
    public class UIMBreadCrumbToggleButton : ToggleButton
    {
        public UIMBreadCrumbToggleButton()
        {
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new UIMBreadCrumbToggleButtonAutomationPeer(this);
        }

        public void AutomationPeerOnClick()
        {
            base.OnClick();
        }

        protected override void OnClick()
        {
            // The event is raised only when some client listens for it, and before the normal
            // click handling.
            if (AutomationPeer.ListenerExists(AutomationEvents.InvokePatternOnInvoked))
            {
                var peer = UIElementAutomationPeer.CreatePeerForElement(this);
                if (peer != null)
                {
                    peer.RaiseAutomationEvent(AutomationEvents.InvokePatternOnInvoked);
                }
            }

            base.OnClick();
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // The press action runs on the preview of any mouse button, after the base handling.
            PreviewMouseDownAction();
        }

        public void AutomationPeerOnToggle()
        {
            if (IsVisible)
            {
                PreviewMouseDownAction();
            }
            else
            {
                // When hidden, a toggle leaves the item untouched and only clears keyboard focus.
                Keyboard.ClearFocus();
            }
        }

        private void PreviewMouseDownAction()
        {
            var item = DataContext as UIMBreadCrumbItem;
            if (item == null)
            {
                return;
            }

            item.RegisterClick(false);

            // Only a press on the already active item starts editing; IsEditing still refuses when
            // the item is not editable.
            if (item.IsActive)
            {
                item.IsEditing = true;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == VisibilityProperty)
            {
                var item = DataContext as UIMBreadCrumbItem;
                // Items that are not editable raise no toggle state change. Example: Visible to
                // Collapsed sends On then Off, while Hidden to Collapsed sends nothing because
                // both map to false.
                if (item != null && item.Editable)
                {
                    UIMBreadCrumbToggleButtonAutomationPeer peer = UIElementAutomationPeer.CreatePeerForElement(this) as UIMBreadCrumbToggleButtonAutomationPeer;
                    if(peer != null)
                    {
                        Boolean oldToggled = (Visibility)e.OldValue == Visibility.Visible;
                        Boolean newToggled = (Visibility)e.NewValue == Visibility.Visible;
                        peer.RaiseToggleStatePropertyChangedEvent(oldToggled, newToggled);
                    }
                }
            }
        }
    }
    #endregion
}
