/*
 * Turns an EditScopeEnum value into one of three tooltip strings held in settable properties, for
 * a one-way WPF binding. Any value that is not an EditScopeEnum, and any enum member other than
 * the three handled ones, yields null. ConvertBack throws.
 */
using System;
using System.Windows.Data;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// EditScopeIndividualMemberTooltipConverter -This is an IValueConverter 
    /// that takes an EditScopeEnum values for EditScopeEnum.EditingActiveMember, 
    /// EditScopeEnum.EditingInactiveMember and EditScopeEnum.NotEditingMember 
    /// and converts it to a tooltip.
    /// </summary>
    class EditScopeIndividualMemberTooltipConverter : IValueConverter
    {
        /// <summary>
        /// An unset tooltip makes Convert return null for that case, so no tooltip text is
        /// produced.
        /// </summary>
        public string EditingActiveTooltip { get; set; }
        public string EditingInactiveTooltip { get; set; }
        public string NotEditingTooltip { get; set; }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            EditScopeEnum editScope;

            // Null and boxed values of other types fail this check, so they get no tooltip.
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
                        return EditingActiveTooltip;

                    case EditScopeEnum.EditingInactiveMember:
                        return EditingInactiveTooltip;

                    case EditScopeEnum.NotEditingMember:
                        return NotEditingTooltip;

                    // Global, Member and any other member land here.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The converter works one way only, so a binding that writes back to its source throws
        /// here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
