/*
 * Serves as the automation peer base for elements with no visual of their own: it reports a Custom
 * control type, an empty bounding rectangle and the offscreen state, and gives no name, automation
 * id, children or patterns, while still claiming to be enabled, focusable and focused. Owner keeps
 * the element passed to the constructor, but none of these overrides read it.
 */
namespace Autodesk.UIModel.Uia
{
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;

    public class VirtualChildBaseAutomationPeer : AutomationPeer
    {
        public VirtualChildBaseAutomationPeer()
        { }

        public VirtualChildBaseAutomationPeer(UIElement owner)
        {
            this.Owner = owner;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Custom;
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.None;
        }

        /// <summary>
        /// An empty Rect, like the default clickable point, goes with IsOffscreenCore returning
        /// true: the peer has no screen area.
        /// </summary>
        protected override Rect GetBoundingRectangleCore()
        {
            return new Rect();
        }

        protected override bool HasKeyboardFocusCore()
        {
            return true;
        }

        protected override bool IsContentElementCore()
        {
            return true;
        }

        protected override bool IsControlElementCore()
        {
            return true;
        }

        protected override bool IsEnabledCore()
        {
            return true;
        }

        protected override bool IsKeyboardFocusableCore()
        {
            return true;
        }

        protected override bool IsOffscreenCore()
        {
            return true;
        }

        protected override bool IsRequiredForFormCore()
        {
            return false;
        }

        protected override bool IsPasswordCore()
        {
            return false;
        }

        protected override String GetClassNameCore()
        {
            // Uses the runtime type's name, so a derived peer reports its own class name without
            // overriding this.
            return this.GetType().Name;
        }

        protected override Point GetClickablePointCore()
        {
            return new Point();
        }

        /// <summary>
        /// Returns null for every pattern, so clients get no control patterns unless a subclass
        /// overrides this.
        /// </summary>
        public override Object GetPattern(PatternInterface patternInterface)
        {
            return null;
        }

        protected override string GetAcceleratorKeyCore()
        {
            return null;
        }

        protected override string GetAccessKeyCore()
        {
            return null;
        }

        protected override string GetAutomationIdCore()
        {
            return null;
        }

        protected override System.Collections.Generic.List<AutomationPeer> GetChildrenCore()
        {
            return null;
        }

        protected override string GetHelpTextCore()
        {
            return null;
        }

        protected override string GetItemStatusCore()
        {
            return null;
        }

        protected override string GetItemTypeCore()
        {
            return null;
        }

        protected override AutomationPeer GetLabeledByCore()
        {
            return null;
        }

        protected override string GetNameCore()
        {
            return null;
        }

        protected override void SetFocusCore()
        {
        }

        /// <summary>
        /// Set only by the second constructor; stays null when the parameterless constructor is
        /// used.
        /// </summary>
        public UIElement Owner { get; private set; }
    }
}
