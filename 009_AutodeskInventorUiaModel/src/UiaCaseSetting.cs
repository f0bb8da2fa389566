/*
 * Per-case settings as a name-to-integer dictionary, with type conversion handled by
 * UiaCaseSettingTypeConverter.
 */
using System.Collections.Generic;
using System.Windows.Markup;
using Autodesk.Inventor.UiaModel.converter;
using System.ComponentModel;

namespace Autodesk.Inventor.UiaModel
{
    [TypeConverter(typeof(UiaCaseSettingTypeConverter))]
    public class UiaCaseSetting : Dictionary<string,int>
    {
        public UiaCaseSetting() : base()
        {
        }
    }
}
