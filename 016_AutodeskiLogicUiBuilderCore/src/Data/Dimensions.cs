/*
 * Describes sizes, fonts and colors for form layout in a serializable form. SizeConstraints pairs
 * a minimum and a maximum SizeWithUnits, each made of a width and a height DimensionWithUnits. The
 * copy constructors copy every level, so no instance is shared. A dimension becomes pixels through
 * an em size or a DIP factor, chosen by its units.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	[Serializable]
	public class SizeConstraints
	{
		public SizeWithUnits MinimumSize;
		public SizeWithUnits MaximumSize;

		public SizeConstraints()
		{
			MinimumSize = new SizeWithUnits();
			MaximumSize = new SizeWithUnits();
		}

		public SizeConstraints(SizeConstraints source)
		{
			MinimumSize = new SizeWithUnits(source.MinimumSize);
			MaximumSize = new SizeWithUnits(source.MaximumSize);
		}

		[XmlIgnore]
		public bool IsEmpty
		{
			get
			{
				return MinimumSize.IsEmpty && MaximumSize.IsEmpty;
			}
		}

		public bool ContainsUnits(UiDimensionUnits units)
		{
			return (MinimumSize.ContainsUnits(units) || MaximumSize.ContainsUnits(units));
		}
	}

	[Serializable]
	public class SizeWithUnits
	{
		public SizeWithUnits()
		{ 
			Width = new DimensionWithUnits();
			Height = new DimensionWithUnits();
		}

		public SizeWithUnits(SizeWithUnits source)
		{
			Width = new DimensionWithUnits(source.Width);
			Height = new DimensionWithUnits(source.Height);
		}

		public DimensionWithUnits Width
		{ get; set; }

		public DimensionWithUnits Height
		{ get; set; }

		[XmlIgnore]
		public bool IsEmpty
		{
			get
			{
				// Both parts must be zero or negative, so 0 by 50 is not empty but 0 by 0 is.
				return (Width.Value <= 0) && (Height.Value <= 0);
			}
		}

		public bool ContainsUnits(UiDimensionUnits units)
		{
			return (Width.Units == units) || (Height.Units == units);
		}
	}

	[Serializable]
	public class DimensionWithUnits
	{
		public double Value
		{ get; set; }

		public UiDimensionUnits Units
		{ get; set; }

		public DimensionWithUnits()
		{ }

		public DimensionWithUnits(double value, UiDimensionUnits units)
		{
			Value = value;
			Units = units;
		}

		public DimensionWithUnits(DimensionWithUnits source)
		{
			Value = source.Value;
			Units = source.Units;
		}

		/// <summary>
		/// Em values are scaled by emValue and all other units by dipToPixels, then truncated
		/// toward zero: 2.5 em with emValue 13 gives 32.5 and so 32 pixels.
		/// </summary>
		public int ValueInPixels(double emValue, double dipToPixels)
		{
			double valueInPixelsAsDouble;
			if (Units == UiDimensionUnits.EmUnits)
				valueInPixelsAsDouble = Value * emValue;
			else
				valueInPixelsAsDouble = Value * dipToPixels;

			return (int)valueInPixelsAsDouble;
		}

		/// <summary>
		/// This is the inverse of ValueInPixels but without truncation, so 32 pixels with emValue
		/// 13 gives about 2.46 em, not 2.5. A zero factor yields infinity or NaN rather than an
		/// exception.
		/// </summary>
		public double PixelValueInUnits(int pixels, double emValue, double dipToPixels)
		{
			double pixelsAsDouble = pixels;
			if (Units == UiDimensionUnits.EmUnits)
				return pixelsAsDouble / emValue;
			else
				return pixelsAsDouble / dipToPixels;
		}
	}

	[Serializable]
	public class FontDescription
	{
		public string FamilyName
		{ get; set; }

		public float Size
		{ get; set; }

		public bool Bold
		{ get; set; }

		public bool Italic
		{ get; set; }

		public FontDescription()
		{ }

		public FontDescription(FontDescription source)
		{
			FamilyName = source.FamilyName;
			Size = source.Size;
			Bold = source.Bold;
			Italic = source.Italic;
		}

		[XmlIgnore]
		public bool IsDefault
		{
			get
			{
				// A missing family name marks the description as default, whatever Size, Bold and
				// Italic hold.
				return string.IsNullOrEmpty(FamilyName);
			}
		}
    }

	[Serializable]
	public class ColorDescription
	{
		public string ColorName
		{ get; set; }

		public ColorDescription()
		{ }

		public ColorDescription(ColorDescription source)
		{
			ColorName = source.ColorName;
		}

		[XmlIgnore]
		public System.Drawing.Color Color
		{
			get
			{
				// An empty or null name reads as white. The setter stores the HTML form, a name
				// for known colors and #RRGGBB otherwise, so alpha is not kept.
				if (!string.IsNullOrEmpty(ColorName))
					return System.Drawing.ColorTranslator.FromHtml(ColorName);

				return System.Drawing.Color.White;
			}
			set
			{
				ColorName = System.Drawing.ColorTranslator.ToHtml(value);
			}
		}
	}
}
