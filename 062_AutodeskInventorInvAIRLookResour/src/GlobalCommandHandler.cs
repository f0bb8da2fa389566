/*
 * Routes clicks on ribbon and quick-access toolbar items to the host's InvInternalCmdHandler.
 * Initialize creates one shared instance, whose constructor also installs the handler as
 * InvFlowRibbonUtil.MessageDispatcher. Execute sends undo and redo history picks to the host by
 * transaction id. Every other item id is mapped through a small table of standard quick-access ids
 * to an internal command name, which is then executed. A timer, while running, raises
 * CanExecuteChanged every two seconds.
 */
using System;
using System.Collections.Specialized;

using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

using System.Windows.Threading;
using System.Windows.Input;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class GlobalCommandHandler:System.Windows.Input.ICommand
    {
        private DispatcherTimer m_Timer;
        private InvInternalCmdHandler m_commandHandler;
        private static GlobalCommandHandler _instance = null;
        private static readonly string s_UndoCommandId = QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Undo);
        private static readonly string s_RedoCommandId = QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Redo);

        /// <summary>
        /// StringDictionary keys are case-insensitive, so lookups match regardless of case. Ids not
        /// in this table are used unchanged as command names.
        /// </summary>
        private static readonly StringDictionary s_idDictionary = new StringDictionary()
        { 
            {QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Create), "AppFileNewCmd"}, 
            {QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Open), "AppFileOpenCmd"} , 
            {QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Save), "AppFileSaveCmd"} ,
            {s_UndoCommandId, "AppUndoCmd"}, 
            {s_RedoCommandId, "AppRedoCmd"} 
        };


        #region ICommand interface

        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// Only the first call's handler is used; later calls return the existing instance and
        /// ignore their argument.
        /// </summary>
        public static GlobalCommandHandler Initialize(InvInternalCmdHandler handler)
        {
            if (_instance == null)
            {
                _instance = new GlobalCommandHandler(handler);
            }
            return _instance;
        }
        private GlobalCommandHandler(InvInternalCmdHandler commandHandler)
        {
            m_commandHandler = commandHandler;
            // Installing the dispatcher here makes it available to code such as
            // ComparisonVersions.SetupVersionInfo, which reads version data through it.
            InvFlowRibbonUtil.MessageDispatcher = commandHandler;

            m_Timer = new DispatcherTimer();
            m_Timer.Tick += new EventHandler(Timer_Tick);
            m_Timer.Interval = new TimeSpan(0, 0, 2);

        }

        /// <summary>
        /// Always true, so this handler never disables an item; CanExecuteChanged only prompts WPF
        /// to query again.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            if ( m_commandHandler == null )
            {
                return;
            }

            RibbonItem  item = parameter as RibbonItem;
            if (item != null)
            {
                m_commandHandler.PreExecuteCommand();

                //Print the chrome
                if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control)) > 0)
                {
                    // Holding Alt or Ctrl while clicking prints the active tab, and the command
                    // still runs afterwards.
                    Autodesk.Ribbon.FlowRibbon.FlowRibbonControl.CurrentRibbon().PrintActiveTab();                  
                }

                ToolBarHistoryItem toolBarHistoryItem = parameter as ToolBarHistoryItem;
                //if this is a ToolBarHistoryItem and this is a Undo control, then we need to get the message to identify the txid, otherwise
                //if this is a Redo control we need to get the message to identify the txid so the host application will call corresponding 
                //undo/redo method based on the id
                if ( toolBarHistoryItem != null )
                {
                    // TargetItem is expected to be a QATTuple whose Item2 holds the transaction id
                    // the host should undo or redo to.
                    int txId = (toolBarHistoryItem.TargetItem as QATTuple).Item2;

                    // A history item that is neither undo nor redo falls through and runs nothing.
                    if (IsUndoItem(item.Id))
                    {
                        m_commandHandler.OnUndoCommandByID(txId);
                        return;
                    }
                    else if (IsRedoItem(item.Id))
                    {
                        m_commandHandler.OnRedoCommandByID(txId);
                        return;
                    }
                }
                else
                {
                    // Unknown ids pass through unchanged, so ribbon ids serve directly as internal
                    // names. Only application menu items supply a sub id; all others send an empty
                    // one.
                    string cmdInternalName = TranslateCommandId(item.Id);
                    string subId = "";
                    InvApplicationMenuItem cmd = parameter as InvApplicationMenuItem;
                    if (cmd != null)
                    {
                        subId = InvControls.GetSubId(cmd);
                    }
                    m_commandHandler.ExecuteCommand(cmdInternalName, subId);
                    // Remove highlight if any
                    InvFlowRibbonUtil.HighlightNewRibbonAutoHide(cmdInternalName);
                }
            }

        }

        /// <summary>
        /// Tries the id as given and then lowercased; a null id returns false.
        /// </summary>
        public static bool ContainsCommandId(string Id)
        {
            if (Id != null && s_idDictionary.ContainsKey(Id))
            {
                return true;
            }

            if (Id == null)
            {
                return false;
            }
            return s_idDictionary.ContainsKey(Id.ToLower());
        }

        /// <summary>
        /// The StringDictionary indexer returns null for a missing key, in which case the id itself
        /// is returned.
        /// </summary>
        public static string TranslateCommandId(string id)
        {
            if (id != null && s_idDictionary != null)
            {
                string translatedId = s_idDictionary[id];
                if ( translatedId != null)
                {
                    return translatedId;
                }
            }
            return id;
        }

        /// <summary>
        /// Raises CanExecuteChanged so bound ribbon controls query CanExecute again.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        #endregion

        /// <summary>
        /// Matches only ids that start with the standard undo id followed by a dot, so the plain
        /// undo button id does not count as a history item. IsRedoItem applies the same rule for
        /// redo.
        /// </summary>
        public static bool IsUndoItem(string itemId)
        {
            return (itemId.StartsWith(s_UndoCommandId + "."));
        }

        public static bool IsRedoItem(string itemId)
        {
            return (itemId.StartsWith(s_RedoCommandId + "."));
        }
    }
}
