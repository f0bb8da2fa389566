// Stand-in for the ribbon control library: the items of a quick access toolbar and the ids of its standard commands.
using System;
using Autodesk.Internal.Windows;

namespace Autodesk.Windows.ToolBars
{
    public class QuickAccessToolBarSource
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        /// <summary>The id of a standard command's button; an undo or redo history entry is this id, ".", its index.</summary>
        public static string StandardCommandId(QuickAccessStandardCommands command)
        {
            switch (command)
            {
                case QuickAccessStandardCommands.Create: return "ID_QAT_NEW";
                case QuickAccessStandardCommands.Open: return "ID_QAT_OPEN";
                case QuickAccessStandardCommands.Save: return "ID_QAT_SAVE";
                case QuickAccessStandardCommands.Undo: return "ID_QAT_UNDO";
                case QuickAccessStandardCommands.Redo: return "ID_QAT_REDO";
                default: throw new ArgumentOutOfRangeException(nameof(command));
            }
        }

        /// <summary>
        /// What the user's "Add to Quick Access Toolbar" on a ribbon item does: the item joins this toolbar and
        /// ComponentManager tells its listeners with the tab and panel the item came from.
        /// </summary>
        public void AddFromRibbon(RibbonTab tab, RibbonPanel panel, RibbonItem item)
        {
            Items.Add(item);
            ComponentManager.OnItemAddedToQuickAccessToolBar(this, new RibbonItemAddedToQuickAccessToolBarEventArgs(item, panel, tab));
        }
    }
}
