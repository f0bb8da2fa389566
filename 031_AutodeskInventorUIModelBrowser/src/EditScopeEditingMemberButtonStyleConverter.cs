/*
 * Maps an EditScopeEnum value to one of three Style objects held in settable properties, for use
 * as a one-way WPF binding converter. Convert only reads the incoming value and never uses
 * targetType, parameter or culture. Anything that is not one of the three handled enum members
 * becomes null, and ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// EditScopeEditingMemberButtonStyleConverter -This is an IValueConverter 
    /// that takes an EditScopeEnum values for EditScopeEnum.EditingActiveMember,
    /// EditScopeEnum.EditingInactiveMember, and EditScopeEnum.NotEditingMember 
    /// and converts it to a button style by the same names.
    /// </summary>
    class EditScopeEditingMemberButtonStyleConverter : IValueConverter
    {
        /// <summary>
        /// A style left unset makes Convert return null for its case, the same result as an
        /// unmatched value.
        /// </summary>
        public Style EditScopeEditingActiveMemberButtonStyle { get; set; }
        public Style EditScopeEditingInactiveMemberButtonStyle { get; set; }
        public Style EditScopeNotEditingMemberButtonStyle { get; set; }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            EditScopeEnum editScope;

            // The type check also rejects null and boxed values of other enum types, so those
            // return null before the switch is reached.
            if (value is EditScopeEnum)
            {
                editScope = (EditScopeEnum)value;
            }
            else
            {
                return null;
            }

            {
                switch (editScope)
                {
                    case EditScopeEnum.EditingActiveMember:
                        return EditScopeEditingActiveMemberButtonStyle;

                    case EditScopeEnum.EditingInactiveMember:
                        return EditScopeEditingInactiveMemberButtonStyle;

                    case EditScopeEnum.NotEditingMember:
                        return EditScopeNotEditingMemberButtonStyle;

                    // Other members, such as Global or Member, fall through to null.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Only source-to-target conversion is supported, so a binding that writes back to its
        /// source would throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
