/*
 * Gives each ListParametersBox item a UI Automation peer that reports as a ListItem and serves the
 * SelectionItem pattern itself. Selection state comes from the owning list box's SelectedItem,
 * reached through the parent ListParametersBoxAutomationPeer. Select works on the item's generated
 * ListBoxItem container by focusing it and raising a synthetic left mouse-up, instead of setting
 * SelectedItem directly.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    public class ListParametersBoxItemAutomationPeer : ItemAutomationPeer, ISelectionItemProvider
    {
        public ListParametersBoxItemAutomationPeer(object owner, ListParametersBoxAutomationPeer listParametersBoxAutomationPeer)
            : base(owner, listParametersBoxAutomationPeer)
        {
            // empty
        }

        #region Override methods

        /// <summary>
        /// The SelectionItem pattern is answered with this peer, which implements
        /// ISelectionItemProvider; every other pattern is left to the base item peer.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if( patternInterface == PatternInterface.SelectionItem )
                return this;
            return base.GetPattern(patternInterface);
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ListItem;
        }

        protected override string GetClassNameCore()
        {
            return "ListParametersBoxItem";
        }

        #endregion

        #region ISelectionItemProvider

        /// <summary>
        /// True only when this item is the list box's single SelectedItem; both sides are typed
        /// object, so == compares references.
        /// </summary>
        public bool IsSelected
        {
            // ListParametersBoxItemAutomationPeer
            // IsSelected only makes sense as a state
            // Do not make an event fire from a state property
            get { return (((ListParametersBox)((ListParametersBoxAutomationPeer)ItemsControlAutomationPeer).Owner).SelectedItem == Item); }
        }

        /// <summary>
        /// The parent list peer is reported as the container of this selection item.
        /// </summary>
        public IRawElementProviderSimple SelectionContainer
        {
            get { return ProviderFromPeer(ItemsControlAutomationPeer); }
        }

        public void AddToSelection()
        {
            throw new System.NotImplementedException();
        }

        public void RemoveFromSelection()
        {
            throw new System.NotImplementedException();
        }

        public void Select()
        {
            // Like ListBoxItemAutomationPeer, emulate user selecting item
            ListBoxItem listBoxItem = ((ListParametersBox)((ListParametersBoxAutomationPeer)ItemsControlAutomationPeer).Owner).ItemContainerGenerator.ContainerFromItem(Item) as ListBoxItem;
            // ContainerFromItem returns null when no ListBoxItem has been generated for the item,
            // and then Select does nothing.
            if (listBoxItem != null)
            {
                // Focus is given to the container before the synthetic event is raised on it.
                listBoxItem.Focus();

                // Left-button args from the primary mouse device with timestamp 0, sent as
                // Mouse.MouseUpEvent with the container as source.
                MouseButtonEventArgs args = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
                args.RoutedEvent = Mouse.MouseUpEvent;
                args.Source = listBoxItem;

                listBoxItem.RaiseEvent(args);
            }
        }
        #endregion
    }
}
