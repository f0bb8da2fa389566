using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// EditScopeToVisibilityConverter -This is an IValueConverter 
    /// that takes an EditScopeEnum and converts it into either a 
    /// visible or collapsed value for the button depending on wether
    /// it matches the given parameter or is contained by IEnumerable&lt;parameter&gt;
    /// If the two match the result will be a visible.
    /// </summary>
    class EditScopeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// A non-enum value or a parameter of any other type gives Collapsed. For value Global and
        /// parameter list {Member, Global} the result is Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            EditScopeEnum editScope;

            if (value is EditScopeEnum)
            {
                editScope = (EditScopeEnum)value;
            }
            else
            {
                return Visibility.Collapsed;
            }

            if (parameter is EditScopeEnum)
            {
                EditScopeEnum e = (EditScopeEnum)parameter;

                return (e == editScope) ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (parameter is IEnumerable<EditScopeEnum>)
            {
                IEnumerable<EditScopeEnum> e = parameter as IEnumerable<EditScopeEnum>;

                return e.Any(x => x == editScope) ? Visibility.Visible : Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// One-way binding only; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
