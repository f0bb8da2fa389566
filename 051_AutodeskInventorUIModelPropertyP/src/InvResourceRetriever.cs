using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>
    /// A resource by its key for a panel (the parameter): the command's resources of the panel's dialog first, then
    /// the ribbon UI's texts and menus. A resource that is not of the type asked for is null.
    /// </summary>
    internal class InvResourceRetriever : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = value as string;
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            object resource = DialogManager.Instance.Find(parameter as UIMCmdPanel)?.CmdRes[key]
                ?? ResourceModules.StringResources[key]
                ?? ResourceModules.MenuResources[key];
            return targetType == null || targetType.IsInstanceOfType(resource) ? resource : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
