/*
 * Binds a selection button to a record: SourceProperty ("IsActive") plus "SelectionCount",
 * "ShowSelectionCount", "Filled" and "Required" are read, while only IsActive and SelectionCount
 * are written back.
 */
using Autodesk.UIModel.Preset;

namespace Autodesk.UIModel.UIMBinding
{
	public class UIMSelectButtonBinding : UIMItemBinding
	{
		public UIMSelectButtonBinding()
		{
			SourceProperty = "IsActive";
		}

        protected override bool _DoUpdate(IPersistDepot source, System.Windows.ResourceDictionary cmdRes)
        {
			UIMSelectButton button = Item as UIMSelectButton;

			// IsActive changes only for non-blank text; the other fields are always assigned, so
			// missing keys reset them: SelectionCount -1, ShowSelectionCount false, Filled the
			// enum value cast from -1.
			string pro = source.GetProperty(SourceProperty);
			if (UIMItemBindingUtil.IsValidProperty(pro))
			{
				button.IsActive = UIMItemBindingUtil.BooleanFromString(pro);
			}

			pro = source.GetProperty("SelectionCount");
			button.SelectionCount = UIMItemBindingUtil.IntFromString(pro);

			pro = source.GetProperty("ShowSelectionCount");
			button.ShowSelectionCount = UIMItemBindingUtil.BooleanFromString(pro);

            pro = source.GetProperty("Filled");
            button.Filled = (UIMSelectButtonFilledState)UIMItemBindingUtil.IntFromString(pro);

			pro = source.GetProperty("Required");
			// The flag is inverted: "1" gives enum value 0, while "0", missing or non-numeric text
			// gives 1.
			button.Required = (UIMSelectButtonRequiredState)(UIMItemBindingUtil.BooleanFromString(pro) == false ? 1 : 0);

            return true;
        }

        protected override void _DoUpdateSource(IPersistDepot source)
		{
			UIMSelectButton button = Item as UIMSelectButton;
			source.SetProperty(SourceProperty, UIMItemBindingUtil.BooleanToString(button.IsActive));
			source.SetProperty("SelectionCount", UIMItemBindingUtil.IntToString(button.SelectionCount));
		}
	}

	class UIMSelectButtonBindingFactory : UIMItemBindingFactory
	{
		public UIMSelectButtonBindingFactory()
			: base(typeof(UIMSelectButton))
		{
		}

		protected override UIMItemBinding _CreateBinding(UIMItem item)
		{
			return new UIMSelectButtonBinding();
		}
	}
}
