/*
 * Plays actions directly on a WPF AutomationPeer through the provider interfaces the peer returns,
 * rather than through the UI Automation client. Each override casts
 * _UserActionContext.ActionPlayerContext to the nested _UserActionPlayerContext and uses its Peer,
 * so that context type and its Peer must be in place before playback. _FindAutomationPeer gives
 * subclasses a depth-first search of a peer's descendants by AutomationId.
 */
using System;
using System.Collections.Generic;
using Autodesk.Inventor.UiaModel;
using Automation = System.Windows.Automation;
using Peers = System.Windows.Automation.Peers;
using Provider = System.Windows.Automation.Provider;


namespace Autodesk.Inventor.UiaPlayer
{
    internal class AutomationPeerActionPlayer : ActionPlayerBase
    {
        #region ActionPlayerBase overrides
        public AutomationPeerActionPlayer(string name) : base(name)
        {
        }

        protected override void _Play(UserActionInvoke action)
        {
            // The provider is used without a null check, so the peer must support the Invoke
            // pattern.
            var invoke = (((_UserActionPlayerContext)_UserActionContext.ActionPlayerContext).Peer.GetPattern(Peers.PatternInterface.Invoke) as Provider.IInvokeProvider);
            invoke.Invoke();
        }

        protected override void _Play(UserActionSelection action)
        {
            // Only SelectionType.Select is handled, and an item that is already selected is left
            // alone.
            if (action.SelectionType == SelectionType.Select)
            {
                var select = (((_UserActionPlayerContext)_UserActionContext.ActionPlayerContext).Peer.GetPattern(Peers.PatternInterface.SelectionItem) as Provider.ISelectionItemProvider);
                if (!select.IsSelected)
                {
                    select.Select();
                }
            }
        }

        protected override void _Play(UserActionToggle action)
        {
            Peers.AutomationPeer peer = ((_UserActionPlayerContext)_UserActionContext.ActionPlayerContext).Peer;
            // Disabled peers are skipped without any change.
            if (!peer.IsEnabled())
                return;

            // The Toggle pattern takes priority; ExpandCollapse is tried only when the peer has no
            // toggle provider.
            Provider.IToggleProvider toggle = peer.GetPattern(Peers.PatternInterface.Toggle) as Provider.IToggleProvider;
            if(toggle != null)
            {
                // Any NewValue above 0 means On; 0 or a negative value means Off. A Toggle call is
                // made only when the state differs from the target.
                if (action.NewValue > 0)
                {
                    if (toggle.ToggleState != Automation.ToggleState.On)
                        toggle.Toggle();
                }
                else 
                {
                    // If not 1  then 0 Hide
                    if (toggle.ToggleState != Automation.ToggleState.Off)
                        toggle.Toggle();
                }
                return;
            }
            
            Provider.IExpandCollapseProvider expandCollapse = peer.GetPattern(Peers.PatternInterface.ExpandCollapse)  as Provider.IExpandCollapseProvider;
            if(expandCollapse != null)
            {
                // The same rule as the toggle above: a positive NewValue expands, anything else
                // collapses, and only when the state differs.
                if (action.NewValue > 0)
                {
                    if (expandCollapse.ExpandCollapseState != Automation.ExpandCollapseState.Expanded)
                    {
                        expandCollapse.Expand();
                    }
                }
                else if(expandCollapse.ExpandCollapseState != Automation.ExpandCollapseState.Collapsed)
                {
                    expandCollapse.Collapse();
                }
            }

        }

        protected override void _Play(UserActionValue action)
        {
            var value = (((_UserActionPlayerContext)_UserActionContext.ActionPlayerContext).Peer.GetPattern(Peers.PatternInterface.Value) as Provider.IValueProvider);
            // The peer must support the Value pattern; the string is passed unchanged.
            value.SetValue(action.NewValue);
        }
        #endregion ActionPlayerBase override

        #region AutomationPeer specific utility functions
        /// <summary>
        /// Only descendants of parent are compared, not parent itself, and string.Equals compares
        /// the ids ordinally and case-sensitively.
        /// </summary>
        protected static Peers.AutomationPeer _FindAutomationPeer(Peers.AutomationPeer parent, string automationId)
        {
            return _iterate(parent, (Peers.AutomationPeer peer) =>
            {
                return string.Equals(automationId, peer.GetAutomationId());
            });
        }

        private delegate bool IteratorCallback(Peers.AutomationPeer peer);

        /// <summary>
        /// Pre-order depth-first walk: each child is tested before its own subtree, and later
        /// siblings are visited only if nothing below matched. The first match wins; a null peer or
        /// a null child list yields null.
        /// </summary>
        private static Peers.AutomationPeer _iterate(Peers.AutomationPeer peer, IteratorCallback callback)
        {
            if (peer != null)
            {
                List<Peers.AutomationPeer> children = peer.GetChildren();
                if (children != null)
                {
                    foreach (Peers.AutomationPeer child in children)
                    {
                        if (callback(child))
                        {
                            return child;
                        }

                        Peers.AutomationPeer target = _iterate(child, callback);
                        if (target != null)
                        {
                            return target;
                        }
                    }
                }
            }

            return null;
        }

        #endregion AutomationPeer specific utility functions

        /// <summary>
        /// Per-action context that carries the peer the overrides act on.
        /// </summary>
        protected class _UserActionPlayerContext : UserActionPlayerContextBase
        {
            public Peers.AutomationPeer Peer { get; set; }
        }
    }
}
