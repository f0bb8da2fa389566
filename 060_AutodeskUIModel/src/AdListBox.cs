/*
 * List box whose automation peer reports the class name AdListBox and gives each item the stock
 * list box item peer; selection changes go straight to the base list box.
 */
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autodesk.UIModel
{
	
	public sealed class AdListBoxAutomationPeer:
		System.Windows.Automation.Peers.SelectorAutomationPeer
	{
		protected override System.Windows.Automation.Peers.ItemAutomationPeer CreateItemAutomationPeer(object item)
		{
			// Items are parented to this peer, so item patterns such as selection come from the
			// platform's ListBoxItem peer.
			return new System.Windows.Automation.Peers.ListBoxItemAutomationPeer(item, this);
		}
		
		// Methods
		protected override string GetClassNameCore()
		{
			return "AdListBox";
		}
		
		// Constructors and Destructors
		public AdListBoxAutomationPeer(AdListBox owner) : base(owner)
		{
		}
	}
	public class AdListBox:
		System.Windows.Controls.ListBox
	{
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			return new AdListBoxAutomationPeer(this);
		}
		
		// Methods
		protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
		}
	}
}
