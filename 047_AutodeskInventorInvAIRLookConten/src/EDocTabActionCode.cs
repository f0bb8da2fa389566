/*
 * Numbers the actions a document tab command can carry: -1 means no action and 0 activates a
 * document item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using WM = System.Windows.Media;
using System.Windows.Media.Animation;

namespace Autodesk.Inventor.InvAIRLookContent
{
    // CmdType actions supporting documents
    internal enum EDocTabActionCode
    {
        NoActionCode = -1,
        ActivateDocItem = 0,
    };
}
