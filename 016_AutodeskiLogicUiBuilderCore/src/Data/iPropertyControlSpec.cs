/*
 * Controls that show and edit an iProperty identified by a property set name and a property name,
 * with text, numeric, Boolean and date variants. An identifier type compares properties by those
 * two names. Every iProperty control reports a dependency on the single marker name "iProperty"
 * rather than on its own property. The base turns off height in size constraints, and the variants
 * keep that. ValueForProperty passes values through unchanged unless a subclass overrides it.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	[Serializable]
	public class iPropertyControlSpec : ValueControlSpec
	{
		public const string GenericName = "iProperty";

		public string PropertyName
		{ get; set; }

		public string PropertySetName
		{ get; set; }

		public iPropertyControlSpec()
		{ }

		public iPropertyControlSpec(iPropertyControlSpec source)
			: base(source)
		{
			PropertyName = source.PropertyName;
			PropertySetName = source.PropertySetName;
		}

		public virtual object ValueForProperty(object value)
		{
			return value;
		}

		public override string InventorObjectDisplayName
		{
			get
			{
				return PropertyName;
			}
		}

		public override bool DependsOnParameter(string parameterName)
		{
			// Every iProperty control matches GenericName, so asking about "iProperty", or passing
			// a null or empty name, finds all of them.
			return string.IsNullOrEmpty(parameterName) || (parameterName == GenericName);
		}

		[XmlIgnore]
		public override bool SizeConstraintsUseHeight
		{
			get
			{
				return false;
			}
		}
	}

	[Serializable]
	public class TextPropertyControlSpec : iPropertyControlSpec
	{
		public TextPropertyControlSpec()
		{ }

		public TextPropertyControlSpec(TextPropertyControlSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new TextPropertyControlSpec(this);
		}
	}

	/// <summary>
	/// Derives from the text variant, so a numeric control is also a TextPropertyControlSpec in
	/// type checks.
	/// </summary>
	[Serializable]
	public class NumericPropertyControlSpec : TextPropertyControlSpec
	{
		public NumericPropertyControlSpec()
		{ }

		public NumericPropertyControlSpec(NumericPropertyControlSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new NumericPropertyControlSpec(this);
		}
	}

	[Serializable]
	public class BooleanPropertyControlSpec : iPropertyControlSpec
	{
		public BooleanPropertyControlSpec()
		{ }

		public BooleanPropertyControlSpec(BooleanPropertyControlSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new BooleanPropertyControlSpec(this);
		}
	}

	[Serializable]
	public class DatePropertyControlSpec : iPropertyControlSpec
	{
		public DatePropertyControlSpec()
		{ }

		public DatePropertyControlSpec(DatePropertyControlSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new DatePropertyControlSpec(this);
		}
	}

	[Serializable]
	public class iPropertyIdentifier
	{
		public string PropertySetName
		{
			get;
			private set;
		}
		public string PropertyName
		{
			get;
			private set;
		}

		public iPropertyIdentifier(string propertySetName, string propertyName)
		{
			PropertySetName = propertySetName;
			PropertyName = propertyName;
		}

		public override bool Equals(object obj)
		{
			iPropertyIdentifier other = obj as iPropertyIdentifier;
			if (other == null)
				return false;

			return Equals(other);
		}

		public bool Equals(iPropertyIdentifier other)
		{
			if (other == null)
				return false;

			// Equality compares both names with ordinal, case-sensitive string comparison.
			return (PropertySetName == other.PropertySetName) && (PropertyName == other.PropertyName);
		}

		public override int GetHashCode()
		{
			// The hash is the sum of both name hashes, so both names must be non-null before the
			// identifier is used as a dictionary or set key.
			return PropertySetName.GetHashCode() + PropertyName.GetHashCode();
		}

		public override string ToString()
		{
			// Produces the set and the name joined by a colon, e.g. Summary:Title.
			return PropertySetName + ":" + PropertyName;
		}
	}
}
