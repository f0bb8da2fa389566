namespace Autodesk.UIModel
{
    using System;
    using System.Windows;

    #region Main Color Type
    //have to parse the ColorNode to fit into the right theme
    public enum UIModelColorThemeType
    {
        /// <summary>
        /// DarkTheme is zero, so an unset theme value reads as dark.
        /// </summary>
        DarkTheme = 0,
        LightTheme,
        ConsoleShaded,
    }
}
#endregion
