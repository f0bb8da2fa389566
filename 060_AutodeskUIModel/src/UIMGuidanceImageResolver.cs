/*
 * Picks a select button's image: the guidance image when the button has guidance, otherwise its
 * own ImageUri.
 */
using System;
using System.Windows.Data;

namespace Autodesk.UIModel
{
	class UIMGuidanceImageResolver : IMultiValueConverter
    {
		public Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
			Uri uri = null;
			// If values[0] is not a UIMSelectButton the member access throws, the exception is
			// swallowed and null is returned.
			try
			{
				UIMSelectButton button = values[0] as UIMSelectButton;
				uri = button.Guidance != null ? button.Guidance.Image : button.ImageUri;
			}
			catch
			{
			}
			return uri;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
