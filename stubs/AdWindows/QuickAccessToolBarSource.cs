// Stand-in for the ribbon control library: the items of a quick access toolbar, its standard commands and the ids of them.
using System;
using Autodesk.Internal.Windows;

namespace Autodesk.Windows.ToolBars
{
    public class QuickAccessToolBarSource : ToolBarSource
    {
        private static readonly QuickAccessStandardCommands[] s_standard =
        {
            QuickAccessStandardCommands.Create, QuickAccessStandardCommands.Open, QuickAccessStandardCommands.Save,
            QuickAccessStandardCommands.Undo, QuickAccessStandardCommands.Redo
        };

        public QuickAccessToolBarSource()
        {
            foreach (QuickAccessStandardCommands command in s_standard)
            {
                RibbonItem item = command == QuickAccessStandardCommands.Undo ? new QuickAccessUndoButton()
                    : command == QuickAccessStandardCommands.Redo ? (RibbonItem)new QuickAccessRedoButton() : new RibbonButton();
                item.Id = StandardCommandId(command);
                StandardCommands.Add(item);
            }
        }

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

        /// <summary>The standard commands that the toolbar shows, as flags of QuickAccessStandardCommands.</summary>
        public QuickAccessStandardCommands DefaultCommands { get; set; } = (QuickAccessStandardCommands)31;

        /// <summary>The standard command items, New to Redo.</summary>
        public RibbonItemCollection StandardCommands { get; } = new RibbonItemCollection();

        /// <summary>What the toolbar's customize menu lists.</summary>
        public RibbonItemCollection CustomizeVisibilityItems { get; } = new RibbonItemCollection();

        public bool IsShowMenuBarCommandVisible { get; set; } = true;

        /// <summary>Saves the items as cookies and finds them again, instead of the toolbar's own way.</summary>
        public IPersistentObjectSource PersistenceOverride { get; set; }

        public RibbonItem FindStandardCommand(QuickAccessStandardCommands command)
        {
            return StandardCommands[Array.IndexOf(s_standard, command)];
        }

        public void ReplaceStandardItem(QuickAccessStandardCommands command, RibbonItem replacement)
        {
            RibbonItem old = FindStandardCommand(command);
            StandardCommands[Array.IndexOf(s_standard, command)] = replacement;
            int index = Items.IndexOf(old);
            if (index >= 0)
            {
                Items[index] = replacement;
            }
        }

        public void AddStandardItem(RibbonItem item)
        {
            Items.Add(item);
        }

        public void RemoveStandardItem(RibbonItem item)
        {
            Items.Remove(item);
        }

        public void AddSeparatorBeforeItem(RibbonItem item)
        {
            int index = Items.IndexOf(item);
            Items.Insert(index < 0 ? Items.Count : index, new RibbonSeparator());
        }

        public object Clone()
        {
            var copy = new QuickAccessToolBarSource();
            copy.CopyFrom(this);
            return copy;
        }

        public void CopyFrom(QuickAccessToolBarSource other)
        {
            Id = other.Id;
            DefaultCommands = other.DefaultCommands;
            IsShowMenuBarCommandVisible = other.IsShowMenuBarCommandVisible;
            PersistenceOverride = other.PersistenceOverride;
            Items.Clear();
            foreach (RibbonItem item in other.Items)
            {
                Items.Add(item);
            }
            CustomizeVisibilityItems.Clear();
            foreach (RibbonItem item in other.CustomizeVisibilityItems)
            {
                CustomizeVisibilityItems.Add(item);
            }
        }

        public void AddFromRibbon(RibbonTab tab, RibbonPanel panel, RibbonItem item)
        {
            Items.Add(item);
            ComponentManager.OnItemAddedToQuickAccessToolBar(this, new RibbonItemAddedToQuickAccessToolBarEventArgs(item, panel, tab));
        }
    }
}
