/*
 * Selection item for a WinForms or DevExpress tab page. Select makes the page current through its
 * parent tab control. Pattern id 10019 returns this object, so FindItemByProperty, which delegates
 * to ItemContainerAccessible, can search its items.
 */
using System.Windows.Forms;
using Autodesk.LorsaLio;
using DevExpress.XtraTab;
using interop.UIAutomationCore;

namespace Autodesk.DevExpressUiaSupport;

public class TabPageAccessible : SelectionItemAccessible, IItemContainerProvider
{
	public TabPageAccessible(Control owner, UiaAccessibleObjectBase parent)
		: base(owner, parent)
	{
	}

	public override object GetPattern(int patternId)
	{
		if (patternId == 10019)
		{
			return this;
		}
		return base.GetPattern(patternId);
	}

	public override void Select()
	{
		if (base.Owner is TabPage tabPage)
		{
			// A WinForms page that is not inside a TabControl is left unselected.
			if (tabPage.Parent is TabControl tabControl)
			{
				tabControl.SelectedTab = tabPage;
			}
		}
		else if (base.Owner is XtraTabPage xtraTabPage)
		{
			(base.Parent.Owner as XtraTabControl).SelectedTabPage = xtraTabPage;
		}
	}

	public IRawElementProviderSimple FindItemByProperty(IRawElementProviderSimple pStartAfter, int propertyId, object Value)
	{
		return ItemContainerAccessible.SFindItemByProperty(this, pStartAfter, propertyId, Value);
	}
}
