using System.Windows;
using System.Windows.Controls;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>Holds a control in a host window with a colour theme, which the panels' controls find above them.</summary>
    internal class ThemeSupport : Border, IThemeSupport
    {
        public ThemeSupport(UIMColorTheme theme, UIElement child)
        {
            Theme = theme;
            Child = child;
        }

        public UIMColorTheme Theme { get; private set; }
    }
}
