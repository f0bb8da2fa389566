using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Utilities;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// A form (or the launcher page) with its elements, around its specification.
	/// </summary>
	public class FormImplementation : UiElementContainer
	{
		public FormImplementation(FormSpecification formSpec)
			: base(formSpec)
		{ }

		public FormSpecification FormSpecification => (FormSpecification)Spec;

		/// <summary>
		/// Points the form buttons of the renamed form at its new name.
		/// </summary>
		public void RenameFormButtons(NameChange nameChange)
		{
			if (!nameChange.Changed)
				return;
			foreach (UiElement element in Descendants())
			{
				if (element is FormButtonControl && element.Name == nameChange.OldName)
					element.Name = nameChange.NewName;
			}
		}
	}
}
