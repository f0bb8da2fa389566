using System.Collections.Generic;
using System.Windows;
namespace Autodesk.UIModel
{
	/// <summary>
	/// Provide access to template type infomation attached with template resources, like alignment.
	/// </summary>
	public static class UIMTemplate
	{
		public enum TemplateType
		{
			NoLabel = 0,
			EmptyLabel,
			WithLabel,
			WithLabelOnRight,
			FullLabel,
			FullLabelAlignedOnRight,
			OnRightWithLabel,
			OnRightWithFullLabel, // full label text above the row, but the icon is at right, vertically centered
			StretchHoverLabel,
			AddButtonWithIconAndLabel,
			FullButtonNoLabel,
		}
		/// <summary>
		/// Keyed by DataTemplate reference and shared across the process. Entries are never
		/// removed, so registered templates stay reachable for the life of the process.
		/// </summary>
		static Dictionary<DataTemplate, TemplateType> _Types = new System.Collections.Generic.Dictionary<DataTemplate, TemplateType>();
		public static bool GetLabelType(this DataTemplate item, out TemplateType type)
		{
			// An unregistered template returns false and sets type to NoLabel, the default value
			// 0.
			return _Types.TryGetValue(item, out type);
		}
		public static void SetLabelType(this DataTemplate item, TemplateType type)
		{
			// Registering the same template again overwrites its type.
			_Types[item] = type;
		}

		public static bool GetType(this UIMItem item, out TemplateType type)
		{
			// Read from the item's value bag under the key "TemplateType". A stored value of any
			// other type counts as absent.
			object j = item.GetValue("TemplateType");
			if (j is TemplateType)
			{
				type = (TemplateType)j;
				return true;
			}
			type = TemplateType.NoLabel;
			return false;
		}
		public static void SetType(this UIMItem item, TemplateType type)
		{
			item.SetValue("TemplateType", type);
		}
	}
}
