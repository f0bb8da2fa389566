/*
 * Parameter control variants that differ mostly in the edit control type they start with and in a
 * few display settings. Simple controls start as text boxes, multi-value controls as combo boxes,
 * and Boolean controls as check boxes. The numeric, text and multi-value kinds build on these.
 * Copy constructors never rerun those defaults, because base(source) copies EditControlType from
 * the source, so a copy keeps whatever type the original had.
 */
using System;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	[Serializable]
	public class SimpleParameterControlSpec : ParameterControlSpec
	{
		#region Constructors

		public SimpleParameterControlSpec()
		{
			EditControlType = ControlType.TextBox;
		}

		public SimpleParameterControlSpec(SimpleParameterControlSpec source)
			: base(source)
		{ }
		#endregion
	}

	[Serializable]
	public class NumericParameterControlSpec : SimpleParameterControlSpec
	{
		public TrackBarProperties TrackBarProperties
		{ get; set; }

		#region Constructors

		public NumericParameterControlSpec()
		{
			 // Each numeric control gets its own TrackBarProperties, and the copy constructor
			 // builds a new one from the source's instead of sharing it.
			 TrackBarProperties = new TrackBarProperties();
		}

		public NumericParameterControlSpec(NumericParameterControlSpec source)
			: base(source)
		{
			TrackBarProperties = new TrackBarProperties(source.TrackBarProperties);
		}

		public override UiElementSpec Copy()
		{
			return new NumericParameterControlSpec(this);
		}
		#endregion
	}

	[Serializable]
	public class TextParameterControlSpec : SimpleParameterControlSpec
	{
		/// <summary>
		/// Shared default of 2 lines, applied to each new text control when it is constructed.
		/// </summary>
		public static readonly int DefaultMinimumLinesToShow = 2;

		public int MinimumLinesToShow
		{ get; set; }

		#region Constructors

		public TextParameterControlSpec()
		{
			MinimumLinesToShow = DefaultMinimumLinesToShow;
		}

		public TextParameterControlSpec(TextParameterControlSpec source)
			: base(source)
		{
			MinimumLinesToShow = source.MinimumLinesToShow;
		}

		public override UiElementSpec Copy()
		{
			return new TextParameterControlSpec(this);
		}
		#endregion
	}

	[Serializable]
	public class MultiValueParameterControlSpec : ParameterControlSpec
	{
		public static readonly int DefaultMinimumItemsToShow = 2;

		public bool AllowCustomValues
		{ get; set; }

		public int MinimumItemsToShow
		{ get; set; }

		public int RadioGroupColumnCount
		{ get; set; }

		#region Constructors

		public MultiValueParameterControlSpec()
		{
			// A new multi-value control shows at least 2 items and has a RadioGroupColumnCount of
			// 1 until changed.
			EditControlType = ControlType.ComboBox;
			MinimumItemsToShow = DefaultMinimumItemsToShow;
			RadioGroupColumnCount = 1;
		}

		public MultiValueParameterControlSpec(MultiValueParameterControlSpec source)
			: base(source)
		{
			AllowCustomValues = source.AllowCustomValues;
			MinimumItemsToShow = source.MinimumItemsToShow;
			RadioGroupColumnCount = source.RadioGroupColumnCount;
		}
		#endregion
	}

	[Serializable]
	public class MultiValueNumericParameterControlSpec : MultiValueParameterControlSpec
	{
		#region Constructors

		public MultiValueNumericParameterControlSpec()
		{ }

		public MultiValueNumericParameterControlSpec(MultiValueNumericParameterControlSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new MultiValueNumericParameterControlSpec(this);
		}
		#endregion
	}

	[Serializable]
	public class MultiValueTextParameterControlSpec : MultiValueParameterControlSpec
	{
		#region Constructors

		public MultiValueTextParameterControlSpec()
		{ }

		public MultiValueTextParameterControlSpec(MultiValueTextParameterControlSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new MultiValueTextParameterControlSpec(this);
		}
		#endregion
	}

	[Serializable]
	public class BooleanParameterControlSpec : ParameterControlSpec
	{
		#region Constructors

		public BooleanParameterControlSpec()
		{
			// Boolean controls start as check boxes, but EditControlType can be set to another
			// kind afterwards.
			EditControlType = ControlType.CheckBox;
		}

		public BooleanParameterControlSpec(BooleanParameterControlSpec source)
			: base(source)
		{ }

		public override UiElementSpec Copy()
		{
			return new BooleanParameterControlSpec(this);
		}
		#endregion
	}
}
