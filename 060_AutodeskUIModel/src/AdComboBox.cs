/*
 * Combo box that only swaps in its own automation peer, whose expand action opens the drop-down
 * through SetCurrentValue, which keeps any binding on IsDropDownOpen, and then focuses the box.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Autodesk.UIModel
{
	public sealed class AdSelectorArrowOnlyComboBoxAutomationPeer:
		System.Windows.Automation.Peers.ComboBoxAutomationPeer,
		System.Windows.Automation.Provider.IExpandCollapseProvider
	{
		void System.Windows.Automation.Provider.IExpandCollapseProvider.Expand()
		{
			// Expanding a disabled box is refused with ElementNotEnabledException, the UI
			// Automation error for disabled elements.
			if (!base.IsEnabled()) {
				throw new System.Windows.Automation.ElementNotEnabledException();
			}
			// The cast holds because the only constructor takes an AdSelectorArrowOnlyComboBox.
			System.Windows.Controls.ComboBox comboBox = (base.Owner as System.Windows.Controls.ComboBox)!;
			comboBox.SetCurrentValue(System.Windows.Controls.ComboBox.IsDropDownOpenProperty, true);
			comboBox.Focus();
		}
		
		// Constructors and Destructors
		public AdSelectorArrowOnlyComboBoxAutomationPeer(AdSelectorArrowOnlyComboBox owner) : base(owner)
		{
		}
	}
	public class AdSelectorArrowOnlyComboBox:
		System.Windows.Controls.ComboBox
	{
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			return new AdSelectorArrowOnlyComboBoxAutomationPeer(this);
		}
	}
}
