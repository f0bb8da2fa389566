/*
 * Picks DataTemplates for UI model items from Module.TemplateResources. UIMItemTemplateSelector
 * resolves the item's UITemplate by name. When HasLabel is true, it swaps that template for a
 * label layout chosen from the item's TemplateType, which is read from the item or else from the
 * template's registered type. The column cell and command button selectors handle specific item
 * types first and then defer to that logic. UIMListViewCellTemplateSelector picks cell templates
 * from the column position and the list's visible columns.
 */
using System.Windows;
using System.Windows.Controls;
namespace Autodesk.UIModel
{
	/// <summary>
	/// Differentiation of DataTemplate by item type (for instance UIMComboBox)
	/// </summary>
	public class UIMItemTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// When false, the template named by the item's UITemplate is returned as is, with no label
		/// layout.
		/// </summary>
		public bool HasLabel { get; set; } = true;
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			DataTemplate newItemTemplate = null;
			UIMItem uim = item as UIMItem;
			if (uim != null)
			{
				ResourceDictionary resources = Module.TemplateResources;
				if (uim.Template == UITemplate.NoTemplate)
					newItemTemplate = resources["NoTemplate"] as DataTemplate;
				else
				{
					// The UITemplate value's name is the resource key, so each template value
					// needs a matching entry in the template dictionary.
					var templateName = uim.Template.ToString();
					newItemTemplate = resources[templateName] as DataTemplate;

					if (this.HasLabel)
					{
						// Both out calls overwrite this initial value. If neither the item nor the
						// template has a type, it ends as NoLabel (0), and NoLabel has no case, so
						// the item's own template is kept.
						UIMTemplate.TemplateType type = UIMTemplate.TemplateType.EmptyLabel;

						// get the TemplateType property value from the item, or the data template if not found
						if (!uim.GetType(out type))
						{
							newItemTemplate.GetLabelType(out type);
						}

						// Each label type swaps in a shared label layout template in place of the
						// item's own template.
						switch (type)
						{
							case UIMTemplate.TemplateType.WithLabel:
								newItemTemplate = resources["ItemWithLabel"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.EmptyLabel:
								newItemTemplate = resources["ItemEmptyLabel"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.WithLabelOnRight:
								newItemTemplate = resources["ItemWithLabelOnRight"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.FullLabel:
								newItemTemplate = resources["ItemFullLabel"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.FullLabelAlignedOnRight:
								newItemTemplate = resources["ItemFullLabelAlignedOnRight"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.OnRightWithLabel:
								newItemTemplate = resources["ItemOnRightWithLabel"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.OnRightWithFullLabel:
								newItemTemplate = resources["FullLabelWithItemOnRight"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.FullButtonNoLabel:
								newItemTemplate = resources["NoLabelFullWidthButton"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.StretchHoverLabel:
								newItemTemplate = resources["ItemStretchHoverLabel"] as DataTemplate;
								break;
							case UIMTemplate.TemplateType.AddButtonWithIconAndLabel:
								newItemTemplate = resources["AddButtonRowWithIconAndLabel"] as DataTemplate;
								break;
						}
					}
				}
			}
			// Null for anything that is not a UIMItem.
			return newItemTemplate;
		}
	}
	/// <summary>
	/// Fixed table-cell templates for specific item types, tested in order with 'is', so a type
	/// matching two checks gets the earlier one. All other items go through the base selector's
	/// label logic.
	/// </summary>
	class UIMItemColumnCellTemplateSelector : UIMItemTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			UIMItem uim = item as UIMItem;
			if (uim != null)
			{
				ResourceDictionary resources = Module.TemplateResources;
				if (uim is UIMText)
					return resources["TextTableCell"] as DataTemplate;
				if (uim is UIMLabel)
					return resources["LabelTableCell"] as DataTemplate;
				if (uim is UIMRvec)
					return resources["RvecTableCell"] as DataTemplate;
				if (uim is UIMSelectButton)
					return resources["SelectButtonTableCell"] as DataTemplate;
				if (uim is UIMSelector)
					return resources["SelectorTableCell"] as DataTemplate;
			}
			return base.SelectTemplate(item, container);
		}
	}
	/// <summary>
	/// Only UIMButton items are handled, and anything else returns null rather than the base
	/// result. In a CommandGroupDefault group, the group's ApplyButton gets ButtonApply and other
	/// buttons get ButtonDefault; buttons outside such a group use the base logic.
	/// </summary>
	class CommandButtonTemplateSelector : UIMItemTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item != null && item is UIMButton)
			{
				UIMButton button = item as UIMButton;
				ResourceDictionary resources = Module.TemplateResources;
				UIMCommandControlGroup commandControlGroup = button.Parent as UIMCommandControlGroup;
				if (commandControlGroup != null && commandControlGroup.Template == UITemplate.CommandGroupDefault)
				{
					if (button == commandControlGroup.ApplyButton)
					{
						return resources["ButtonApply"] as DataTemplate;
					}
					return resources["ButtonDefault"] as DataTemplate;
				}
				return base.SelectTemplate(item, container);
			}
			return null;
		}
	}
	class UIMListViewCellTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// The zero-based column this selector instance serves, compared with the row's data and
		/// the visible column positions.
		/// </summary>
		public int ColumnIndex { get; set; }
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Cells are templated only for complex items that belong to a UIMListView; anything
			// else gets no template.
			if (item == null)
				return null;

			UIMComplexItem complexItem = item as UIMComplexItem;
			if (complexItem == null)
				return null;

			UIMListView listView = complexItem.Parent as UIMListView;
			if (listView == null)
				return null;

			ResourceDictionary resources = Module.TemplateResources;


			// check whether it's a UIMListViewGroup
			UIMListViewGroupItem group = complexItem as UIMListViewGroupItem;
			// For a group row, columns past its item count get the NoTemplate template.
			if (group != null)
			{
				// UIMListViewGroup needs to use the NoTemplate DataTemplate on the last '(cell' of the row, a weird user experience
				// (because it does not match the height of the other rows), but valid user experience according to the SDS
				if (ColumnIndex >= group.Items.Count)
					return resources["NoTemplate"] as DataTemplate;
			}



			// find the last two visible columns,
			// when IsLastColumnFixed is true, the second last visible column is the last column for templating use
			int nLast = -1;
			int nSecondLast = -1;
			// Scans from the right and records the last and second-to-last visible columns. For
			// example, with four columns of which only column 3 is collapsed, nLast is 2 and
			// nSecondLast is 1.
			for (int i = listView.ColumnDefinition.ColumnCount - 1; i >= 0; i--)
			{
				if (listView.ColumnDefinition.Items[i].Visibility == System.Windows.Visibility.Visible)
				{
					if (nLast == -1)
					{
						nLast = i;
					}
					else if (nSecondLast == -1)
					{
						nSecondLast = i;
						break;
					}
				}
			}

			// In that example, with IsLastColumnFixed the threshold is 1, so columns 1 to 3 get
			// LastColumnCell. Without it the threshold is 2, so only columns 2 and 3 do. With
			// fewer than two visible columns the threshold can be -1, and then every column gets
			// LastColumnCell.
			if (ColumnIndex >= (listView.ColumnDefinition.IsLastColumnFixed ? nSecondLast : nLast))
			{
				return resources["LastColumnCell"] as DataTemplate;
			}

			return resources["OtherColumnCell"] as DataTemplate;
		}
	}

}
