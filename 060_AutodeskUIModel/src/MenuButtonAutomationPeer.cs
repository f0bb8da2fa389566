/*
 * UI Automation peer that exposes a MenuButton as a Button supporting the Invoke pattern; invoking
 * toggles the button's checked state, which opens or closes its menu.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Autodesk.UIModel
{
    public sealed class MenuButtonAutomationPeer : ButtonBaseAutomationPeer, IInvokeProvider
    {
        public MenuButtonAutomationPeer(MenuButton owner) : base(owner) { }
        /// <summary>
        /// A disabled button throws ElementNotEnabledException; otherwise the toggle is queued on
        /// the dispatcher at Input priority, so the automation call returns before the menu opens.
        /// </summary>
        void IInvokeProvider.Invoke()
        {
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            Dispatcher.BeginInvoke(DispatcherPriority.Input, new DispatcherOperationCallback(delegate
            {
                ((MenuButton)Owner).AutomationToggleButtonClick();
                return null;
            }), null);
        }

        protected override string GetClassNameCore()
        {
            return "MenuButton";
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Button;
        }

        protected override string GetAutomationIdCore()
        {
            MenuButton menuButton = Owner as MenuButton;
            return menuButton != null ? AutomationProperties.GetAutomationId(menuButton) : base.GetAutomationIdCore();
        }

        /// <summary>
        /// Answers the Invoke pattern with this peer; other patterns go to the base peer.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Invoke)
                return this;

            return base.GetPattern(patternInterface);
        }
    }
}
