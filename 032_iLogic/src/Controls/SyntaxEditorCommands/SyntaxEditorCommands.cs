#region Using directives

using ActiproSoftware.Windows.Controls.SyntaxEditor;
using System.Windows;
using System.Windows.Ink;

#endregion

namespace iLogic.Controls.SyntaxEditorCommands
{
    /// <summary>
    ///     Implements the Page Setup feature for printing.
    /// </summary>
    internal class PageSetupCommand
    {
    }

    /// <summary>
    ///     Implements the Print feature.
    /// </summary>
    internal class PrintCommand
    {
    }
}
