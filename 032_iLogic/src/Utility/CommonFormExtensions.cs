using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using DevExpress.Utils;

namespace iLogic.Utility;

internal static class CommonFormExtensions
{
    internal static void SetDevExpressDefaultFont()
    {
        // Setting this property clears the font cache, so we want only want to set it when the font really has changed, since doing so clears the font cache including fonts for all loaded add-ins and other custom form windows
        if (!FontsAreEqual(AppearanceObject.DefaultFont, CommonFormProperties.CommonWindowFont))
            AppearanceObject.DefaultFont = CommonFormProperties.CommonWindowFont;
    }

    /// <summary>
    /// Compares only name, size, bold and italic. Fonts that differ only in underline, strikeout or
    /// unit count as equal, so the default font is not replaced.
    /// </summary>
    private static bool FontsAreEqual(Font fontA, Font fontB)
    {
        return fontA.Name == fontB.Name &&
               fontA.Size == fontB.Size &&
               fontA.Bold == fontB.Bold &&
               fontA.Italic == fontB.Italic;
    }
}
