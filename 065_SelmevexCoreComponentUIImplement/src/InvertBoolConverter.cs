/*
 * Negates a boolean in both directions and, as a markup extension, hands out one shared instance
 * that is created on first use.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{

  [ValueConversion(typeof(bool), typeof(bool))]
  public class InvertBoolConverter : MarkupExtension, IValueConverter
  {
    #region Private Fields

    static InvertBoolConverter _converter = null;

    #endregion

    #region Public Methods

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return _converter ?? (_converter = new InvertBoolConverter());
    }

    #endregion

    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The value must be a bool; null or any other type makes the cast throw.
      return !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return !(bool)value;
    }
    #endregion

  }
}
