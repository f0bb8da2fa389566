/*
 * Holds an application-wide font family and size, starting from the system message font. The
 * setters only store the new value and raise no notification, so code sees a change only when it
 * next reads the property.
 */
using System.Windows;
using System.Windows.Media;

namespace Autodesk.UIModel
{
    public class UIMGlobalVariables
    {
        private static FontFamily _FontFamily = SystemFonts.MessageFontFamily;
        private static double _FontSize = SystemFonts.MessageFontSize;

        public static FontFamily AppFontFamily 
        {
            get { return _FontFamily; }
            set 
            {
                if (_FontFamily != value)
                {
                    _FontFamily = value;
                }
            }
        }

        public static double AppFontSize
        {
            get { return _FontSize; }
            set
            {
                if (_FontSize != value)
                {
                    _FontSize = value;
                }
            }
        }
    }
}
