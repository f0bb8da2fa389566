/*
 * Describes document properties for the designer, each typed by the control that edits it.
 * CreateControlSpec asks the subclass's NewControlSpec for an empty spec of the matching kind,
 * then fills in the fields every kind shares, so subclasses only choose the spec class.
 */
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// The property sets that the designer lists.
	/// </summary>
	public enum iPropertySetEnum
	{
		Summary,
		Project,
		Status,
		Custom,
	}

	/// <summary>
	/// A document property as the designer lists it; its kind gives the control that edits it.
	/// </summary>
	public abstract class iProperty
	{
		public string Name { get; set; }

		public string SetName { get; set; }

		public string LocalizedName { get; set; }

		public bool AlwaysReadOnly { get; set; }

		internal iPropertyControlSpec CreateControlSpec()
		{
			iPropertyControlSpec spec = NewControlSpec();
			// The caption falls back to Name when no localized name is set, while PropertyName
			// always keeps the raw Name.
			spec.Name = LocalizedName ?? Name;
			spec.PropertyName = Name;
			spec.PropertySetName = SetName;
			spec.AlwaysReadOnly = AlwaysReadOnly;
			return spec;
		}

		/// <summary>
		/// Each call must return a new spec, since CreateControlSpec fills in and returns the very
		/// object it gets.
		/// </summary>
		internal abstract iPropertyControlSpec NewControlSpec();

		public override string ToString() => LocalizedName ?? Name;
	}

	public class TextProperty : iProperty
	{
		internal override iPropertyControlSpec NewControlSpec() => new TextPropertyControlSpec();
	}

	public class NumericProperty : iProperty
	{
		internal override iPropertyControlSpec NewControlSpec() => new NumericPropertyControlSpec();
	}

	public class BooleanProperty : iProperty
	{
		internal override iPropertyControlSpec NewControlSpec() => new BooleanPropertyControlSpec();
	}

	public class DateProperty : iProperty
	{
		internal override iPropertyControlSpec NewControlSpec() => new DatePropertyControlSpec();
	}
}
