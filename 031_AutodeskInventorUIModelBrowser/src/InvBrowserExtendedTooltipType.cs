/*
 * Enumerates the content kinds an extended browser tooltip can carry, numbered from zero.
 */
using System.Windows;
using Inv = Autodesk.Inventor;

namespace Autodesk.Inventor.UIModel.Browser
{
    internal enum InvBrowserExtendedTooltipType
    {
        Text = 0,
        DirectImage = 1,         //Legacy support (deprecated)
        XAMLImage = 2,          //new format
    }
}
