/*
 * Builds a select button's caption from five bound values: guidance, show-count flag, selection
 * count, filled state and fallback text. Guidance text replaces the fallback, and a formatted
 * count replaces either one when counts are shown and positive, or when the button is filled
 * without a shown count.
 */
using System;
using System.Windows.Data;

namespace Autodesk.UIModel
{
	class UIMGuidanceTextResolver : IMultiValueConverter
    {
		public Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
			// Any cast failure, such as a missing, null or wrongly typed value, lands in the catch
			// and gives an empty string.
			try
			{
				UIMSelectButtonGuidance guidance = (UIMSelectButtonGuidance)values[0];
				Boolean bShowSelectionCount = (Boolean)values[1];
				Int32 selectionCount = (Int32)values[2];
				UIMSelectButtonFilledState filled = (UIMSelectButtonFilledState)values[3];
				String text = (String) values[4];

				if (guidance != null)
					text = guidance.Text;

				if (bShowSelectionCount)
				{
					// With counts shown, a count of 0 keeps the guidance or fallback text.
					if (selectionCount > 0)
						text = _FormatSelectionCount(guidance, selectionCount, bShowSelectionCount);
				}
				else if (filled == UIMSelectButtonFilledState.Filled)
				{
					// A filled button without a shown count formats the number 1 with
					// bShowSelectionCount false, which selects the no-count default string when
					// there is no guidance.
					text = _FormatSelectionCount(guidance, 1, bShowSelectionCount);
				}

				return text;
			}
			catch
			{
				return "";
			}
		}

		private String _FormatSelectionCount(UIMSelectButtonGuidance guidance, Int32 nSelectionCount, Boolean bShowSelectionCount)
        {
			if (guidance != null)
				return guidance.FormatSelectionCount(nSelectionCount, bShowSelectionCount);

			return String.Format(UIMPluralFormat.DefaultFormatString(bShowSelectionCount), nSelectionCount);
        }

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
