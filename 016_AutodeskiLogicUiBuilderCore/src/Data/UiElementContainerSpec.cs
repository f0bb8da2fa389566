using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// An element that holds other elements (forms, groups, tabs, rows, picture folders).
	/// </summary>
	[Serializable]
	public abstract class UiElementContainerSpec : UiElementSpec
	{
		public List<UiElementSpec> Items
		{ get; set; }

		protected UiElementContainerSpec()
		{
			Items = new List<UiElementSpec>();
		}

		/// <summary>
		/// The items are copied too, so the copy and its source share none.
		/// </summary>
		protected UiElementContainerSpec(UiElementContainerSpec source)
			: base(source)
		{
			Items = CopyItems(source.Items);
		}

		/// <summary>
		/// For a container without an override of its own: its items are copied too.
		/// </summary>
		public override UiElementSpec Copy()
		{
			var copy = (UiElementContainerSpec)base.Copy();
			copy.Items = CopyItems(Items);
			return copy;
		}

		private static List<UiElementSpec> CopyItems(List<UiElementSpec> items)
		{
			var copies = new List<UiElementSpec>();
			foreach (UiElementSpec item in items)
				copies.Add(item.Copy());
			return copies;
		}

		public override bool RenameParameter(string oldName, string newName)
		{
			bool changed = false;
			foreach (UiElementSpec item in Items)
				changed |= item.RenameParameter(oldName, newName);
			return changed;
		}

		public override bool RenameRule(string oldName, string newName)
		{
			bool changed = false;
			foreach (UiElementSpec item in Items)
				changed |= item.RenameRule(oldName, newName);
			return changed;
		}

		/// <summary>
		/// True if a rule button anywhere inside applies the form values.
		/// </summary>
		public bool HasRuleButtonWithApply
		{
			get
			{
				foreach (UiElementSpec item in Items)
				{
					if ((item is iLogicRuleControlSpec ruleButton) && ruleButton.IsApplyButton)
						return true;
					if ((item is UiElementContainerSpec container) && container.HasRuleButtonWithApply)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True if an iProperty control stands anywhere inside.
		/// </summary>
		public bool HasPropertyControls
		{
			get
			{
				foreach (UiElementSpec item in Items)
				{
					if ((item is iPropertyControlSpec) || ((item is UiElementContainerSpec container) && container.HasPropertyControls))
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Collects the form buttons found anywhere inside (when buttons is not null) and their names.
		/// </summary>
		public void GetFormButtonNames(ICollection<FormButtonControlSpec> buttons, HashSet<string> names)
		{
			foreach (UiElementSpec item in Items)
			{
				if (item is FormButtonControlSpec formButton)
				{
					buttons?.Add(formButton);
					names.Add(formButton.Name);
				}
				else if (item is UiElementContainerSpec container)
					container.GetFormButtonNames(buttons, names);
			}
		}
	}
}
