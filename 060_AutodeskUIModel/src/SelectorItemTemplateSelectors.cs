/*
 * Chooses item templates and container styles for selector entries from the parent selector's
 * ViewType. The shared static ItemTemplateSelector decides templates. SelectorItemTemplateSelector
 * and SelectedItemTemplateSelector wrap it for dropdown entries and for the selected-item display,
 * differing only in the bSelected flag. SelectorItemContainerStyleSelector maps the same view
 * types to container style keys. Every selector falls back to the base implementation when no
 * specific template or style is found.
 */
using System.Windows;
using System.Windows.Controls;
namespace Autodesk.UIModel
{
	static internal class ItemTemplateSelector
	{
		/// <summary>
		/// bSelected changes the result only for FileDropdownList. The item's parent must be a
		/// UIMSelector, otherwise null is returned.
		/// </summary>
		public static DataTemplate SelectTemplate(object item, DependencyObject container, bool bSelected)
		{
			DataTemplate newItemTemplate = null;
			if (item is UIMSelectorItem)
			{
				UIMSelector parent = (item as UIMSelectorItem).Parent as UIMSelector;
				if (parent == null)
				{
					return null;
				}

				// Item templates are looked up with FindResource from the container upward, while
				// separator templates come straight from Module.TemplateResources.
				FrameworkElement element = (FrameworkElement)container;
				switch (parent.ViewType)
				{
					case UIMSelectorViewType.Icons:
					case UIMSelectorViewType.TypeIcons:
						newItemTemplate = element.FindResource("IconsListBoxItemTemplate") as DataTemplate;
						break;
					case UIMSelectorViewType.DropdownList:
						newItemTemplate = element.FindResource("ComboBoxItemTemplate") as DataTemplate;
						break;
					// The closed combo box shows the selected file item with the plain combo
					// template, while the open list uses the file item template.
					case UIMSelectorViewType.FileDropdownList:
						{
							if (bSelected)
							{
								newItemTemplate = element.FindResource("ComboBoxItemTemplate") as DataTemplate;
							}
							else
							{
								newItemTemplate = element.FindResource("ComboBoxFileItemTemplate") as DataTemplate;
							}
						}
						break;
					case UIMSelectorViewType.DropdownListIconOnly:
						newItemTemplate = element.FindResource("ComboBoxItemIconOnlyTemplate") as DataTemplate;
						break;
					case UIMSelectorViewType.ExpandedList:
						newItemTemplate = element.FindResource("ExpandedListBoxItemTemplate") as DataTemplate;
						break;
					case UIMSelectorViewType.PalletIcons:
						newItemTemplate = element.FindResource("PalletIconsListBoxItemTemplate") as DataTemplate;
						break;
				}
			}
			else if (item is UIMSeparator)
			{
				// View types without a case here, such as FileDialogTopDropdownList, leave the
				// template null.
				UIMSelector parent = (item as UIMSeparator).Parent as UIMSelector;
				if (parent == null)
				{
					return null;
				}
				if ((UIMSelectorViewType.Icons == parent.ViewType)
					|| (UIMSelectorViewType.TypeIcons == parent.ViewType))
				{
					// The ResourceDictionary indexer returns null for a missing key, so a missing
					// separator template also falls through to the base selector.
					newItemTemplate = Module.TemplateResources["SeparatorVertical"] as DataTemplate;
				}
				else if (UIMSelectorViewType.PalletIcons == parent.ViewType)
				{
					newItemTemplate = Module.TemplateResources["PalletSeparatorHorizontal"] as DataTemplate;
				}
				else if (UIMSelectorViewType.DropdownList == parent.ViewType)
				{
					newItemTemplate = Module.TemplateResources["DropdownListSeparatorHorizontal"] as DataTemplate;
				}
				else
				{
					newItemTemplate = null;
				}
			}
			// An item that is neither a selector item nor a separator returns null.
			return newItemTemplate;
		}
	}
	internal class SelectorItemTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Used for entries in the list, so bSelected is false.
			DataTemplate newItemTemplate = ItemTemplateSelector.SelectTemplate(item, container, false);
			return newItemTemplate ?? base.SelectTemplate(item, container);
		}
	}
	internal class SelectedItemTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Used for the selected-item display, so FileDropdownList entries get the plain combo
			// template here.
			DataTemplate newItemTemplate = ItemTemplateSelector.SelectTemplate(item, container, true);
			return newItemTemplate ?? base.SelectTemplate(item, container);
		}
	}
	internal class SelectorItemContainerStyleSelector : StyleSelector
	{
		public override Style SelectStyle(object item, DependencyObject container)
		{
			UIMSelector parent = (item as UIMItem).Parent as UIMSelector;
			if (parent == null)
			{
				return base.SelectStyle(item, container);
			}
			// Stays null for view types with no case. For example, a separator in a
			// FileDropdownList or DropdownListIconOnly view gets the base style.
			string styleName = null;
			if (item is UIMSelectorItem)
			{
				switch (parent.ViewType)
				{
					case UIMSelectorViewType.Icons:
						styleName = "IconsListBoxItemStyle";
						break;
					case UIMSelectorViewType.TypeIcons:
						styleName = "TypeIconsListBoxItemStyle";
						break;
					case UIMSelectorViewType.DropdownList:
					case UIMSelectorViewType.DropdownListIconOnly:
						styleName = "DropdownList_ItemContainerStyle";
						break;
					case UIMSelectorViewType.FileDropdownList:
						styleName = "DropdownList_FileItemContainerStyle";
						break;
					case UIMSelectorViewType.PalletIcons:
						styleName = "PalletIconsListBoxItemStyle";
						break;
				}
			}
			else if (item is UIMSeparator)
			{
				switch (parent.ViewType)
				{
					case UIMSelectorViewType.Icons:
						styleName = "VerticalSeparatorIconsListBoxItemStyle";
						break;
					case UIMSelectorViewType.TypeIcons:
						styleName = "VerticalSeparatorTypeIconsListBoxItemStyle";
						break;
					case UIMSelectorViewType.DropdownList:
						styleName = "HorizontalSeparatorDropdownListBoxItemStyle";
						break;
					case UIMSelectorViewType.PalletIcons:
						styleName = "HorizontalSeparatorPalletIconsListBoxItemStyle";
						break;
				}
			}
			Style newItemContainerStyle = null;
			if (!string.IsNullOrEmpty(styleName))
			{
				// A style key that is not found makes FindResource throw. The catch turns that
				// into null, so the base style is used instead.
				try
				{
					newItemContainerStyle = ((FrameworkElement)container).FindResource(styleName) as Style;
				}
				catch 
				{
					newItemContainerStyle = null;
				}
			}
			return newItemContainerStyle ?? base.SelectStyle(item, container);
		}
	}
}
