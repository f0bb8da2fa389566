/*
 * Describes a document parameter as the designer lists it, and turns it into a control
 * specification when it is placed on a form. Each subclass picks the kind of specification, and
 * with it the editor that ParameterControl builds; the base class fills in the fields that all
 * kinds share.
 */
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// The groups in which the designer lists a document's parameters.
	/// </summary>
	public enum ParameterGroupEnum
	{
		ModelParameters,
		UserParameters,
		FinishParameters,
		SheetMetalParameters,
		Reference,
		DerivedParameters,
		ExcelParameters,
	}

	/// <summary>
	/// A document parameter as the designer lists it; its kind gives the control that edits it.
	/// </summary>
	public abstract class Parameter
	{
		/// <summary>
		/// Becomes both the control's name and the parameter it edits, and it is the text that
		/// lists show through ToString.
		/// </summary>
		public string Name { get; set; }

		public bool AlwaysReadOnly { get; set; }

		public bool IsKey { get; set; }

		public string Comment { get; set; }

		/// <summary>
		/// The subclass creates the empty specification, then this method copies the name and the
		/// read-only flag into it. IsKey and Comment are not copied.
		/// </summary>
		internal ParameterControlSpec CreateControlSpec()
		{
			ParameterControlSpec spec = NewControlSpec();
			spec.Name = Name;
			spec.ParameterName = Name;
			spec.AlwaysReadOnly = AlwaysReadOnly;
			return spec;
		}

		internal abstract ParameterControlSpec NewControlSpec();

		public override string ToString() => Name;
	}

	public class NumericParameter : Parameter
	{
		internal override ParameterControlSpec NewControlSpec() => new NumericParameterControlSpec();
	}

	public class TextParameter : Parameter
	{
		/// <summary>
		/// One line means a single-line box, because ParameterControl makes a multiline box only
		/// when MinimumLinesToShow is above 1.
		/// </summary>
		internal override ParameterControlSpec NewControlSpec() => new TextParameterControlSpec { MinimumLinesToShow = 1 };
	}

	public class MultiValueNumericParameter : Parameter
	{
		internal override ParameterControlSpec NewControlSpec() => new MultiValueNumericParameterControlSpec();
	}

	public class MultiValueTextParameter : Parameter
	{
		internal override ParameterControlSpec NewControlSpec() => new MultiValueTextParameterControlSpec();
	}

	public class BooleanParameter : Parameter
	{
		internal override ParameterControlSpec NewControlSpec() => new BooleanParameterControlSpec();
	}
}
