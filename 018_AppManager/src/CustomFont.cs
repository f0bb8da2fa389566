/*
 * Declares a sealed class holding one static private font collection, initially null.
 */
using System.Drawing.Text;
using System.Resources;
using Microsoft.VisualBasic;


namespace AppManager
{
    sealed class CustomFont
    {
        private static PrivateFontCollection _pfc = null;
    }
}
