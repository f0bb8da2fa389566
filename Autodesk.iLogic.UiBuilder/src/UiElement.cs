using System;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// One element of a form as it runs and as the designer edits it, around its specification: a
	/// change of the element (name, items) is a change of the specification.
	/// </summary>
	public abstract class UiElement
	{
		protected UiElement(UiElementSpec spec)
		{
			Spec = spec;
		}

		public UiElementSpec Spec { get; private set; }

		public string Name
		{
			get { return Spec.Name; }
			set { Spec.Name = value; }
		}

		public Guid Guid => Spec.Guid;

		public UiElementContainer Parent { get; internal set; }

		/// <summary>
		/// The control that shows this element in a form or in the launcher.
		/// </summary>
		internal abstract Control CreateControl(UiLayoutControl layout);

		/// <summary>
		/// The element for a specification of any kind.
		/// </summary>
		public static UiElement Create(UiElementSpec spec)
		{
			switch (spec)
			{
				case FormSpecification form:
					return new FormImplementation(form);
				case UiElementContainerSpec container:
					return new UiElementContainer(container);
				case ParameterControlSpec parameter:
					return new ParameterControl(parameter);
				case iPropertyControlSpec property:
					return new iPropertyControl(property);
				case iLogicRuleControlSpec rule:
					return new iLogicRuleControl(rule);
				case FormButtonControlSpec formButton:
					return new FormButtonControl(formButton);
				case PictureControlSpec picture:
					return new PictureControl(picture);
				default:
					throw new ArgumentException("No form element for " + spec.GetType().Name);
			}
		}

		public override string ToString() => Name;
	}
}
