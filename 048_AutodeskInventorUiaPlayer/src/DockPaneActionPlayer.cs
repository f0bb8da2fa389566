using System;
using System.Windows.Threading;

using Autodesk.Inventor.UiaModel;
using static Autodesk.Inventor.UiaPlayer.UiaPlayer;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// This player handles the objects of type "DockPane" that can be a search bar or a dock pane button.
    /// The player is subscribed to "DockPane" as the SourceOrigin object and will only play if the current top
    /// level entry found in the xml has that Id. The system will call upon this player to play the action if the
    /// AutomationId of the object to play this action on contains the search bar specific statement or when the
    /// AutomationId contains the dock pane statement.
    /// </summary>
    [UISource( AutomationObjectSource.DockPane )]
    class DockPaneActionPlayer : UiaActionPlayer
    {
        /// <summary>
        /// The branch order matters because the tests overlap: an id such as "X.SearchBar.Edit"
        /// also passes the search bar test, an iLogic id with a pipe also passes the sub object
        /// test, and "SearchBar" ids are caught before the ".1"/".2"/".3" button suffix test.
        /// Reordering changes which finder handles an id.
        /// </summary>
        protected override UIAutomationClient.IUIAutomationElement _FindTarget( UserActionBase action )
        {
            IntPtr dockPaneHwnd = _TryGetPaneHwnd( action );
            // A zero handle means the pane is not open or could not be resolved; returning null
            // lets the base player treat the target as not found.
            if (dockPaneHwnd == IntPtr.Zero)
            {
                return null;
            }

            UIAutomationClient.IUIAutomationElement dockPaneRoot = UiaContext.Automation.ElementFromHandle( dockPaneHwnd );

            if (_IsSearchBarAction( action ))
            {
                return _FindSearchBarItem( action.AutomationId, dockPaneRoot );
            }

            if (_IsDockPaneButton( action ))
            {
                return _FindDockPaneButton( action.AutomationId, dockPaneRoot );
            }

            if (_IsSearchBarToolItemAction( action ))
            {
                return _FindSearchBarToolItem( action.AutomationId, dockPaneRoot );
            }

            if (_IsDragDropAction( action ))
            {
                return _FindDragDropElement( action.AutomationId, dockPaneRoot );
            }

            if (_IsILogicAction( action ))
            {
                return _FindILogicElement( action, dockPaneRoot );
            }

            if (_IsSubObjectAction( action ))
            {
                return _FindSubElement( action.AutomationId, dockPaneRoot );
            }

            return UiaContext.FindByAutomationId( dockPaneRoot, action.AutomationId );
        }

        /// <summary>
        /// Tries to get the HWND dock pane so that we can access the dock pane elements directly. The inventor
        /// HWND does not have the main inventor window in its tree list of elements.
        /// </summary>
        /// <param name="action"> The action to play</param>
        /// <returns>The HWND of the dock pane or the main dock pane if we are playing on a tool item in the search bar</returns>
        private IntPtr _TryGetPaneHwnd( UserActionBase action )
        {
            if (_IsSearchBarToolItemAction( action ))
            {
                // The "SearchToolBarXXItem" items are tools to the right of the search bar that is contained in the
                // main dock pane so it is important to get that HWND
                return _FindModelDockPaneHwnd();
            }

            string tabbedPaneAutomationId = GetTabbedPaneAutomationId( action );
            return _FindDockPaneHwnd( tabbedPaneAutomationId );
        }

        /// <summary>
        /// Creates a tabbed pane AutomationId without dependence on the object at the end of the automationId. For example
        /// the ITrack "SA_HTPLUGIN_ID1.DragDrop" will be set to "SA_HTPLUGIN_ID1" so that the dock pane can be determined.
        /// Similarly and "Activate.x.SA_HTPLUGIN_ID1" is changed to "Activate" and "SA_MYPLUGIN.MyCommand.x" is changed to
        /// "SA_MYPLUGIN.MyCommand". Also if the action is on a subitem on the visible tab pane, like the advanced section
        /// of the external reference dialog that is contained in the "ilogic pane", the pipe "|" followed the pane name so
        /// if the AutomationId is "ilogic|SA_HTPLUGIN_ID2" the return will be "ilogic".
        /// </summary>
        /// <param name="action">The action to get the tabbed pane from</param>
        /// <returns>The tabbed pane automation Id</returns>
        private string GetTabbedPaneAutomationId( UserActionBase action )
        {
            // The branch order here follows _FindTarget only partly: the search bar editor suffix
            // is checked after the dock pane button suffix, so "Pane.SearchBar.Edit" strips
            // ".SearchBar.Edit", while "Pane.SearchBar.1" strips only the last two characters.
            string tabbedPaneAutomationId = action.AutomationId;
            if (_IsDragDropAction( action ))
            {
                tabbedPaneAutomationId = tabbedPaneAutomationId.Substring( 0, tabbedPaneAutomationId.Length - ".DragDrop".Length );
            }
            else if (_IsILogicAction( action ))
            {
                string[] subObjectId = tabbedPaneAutomationId.Split( '|' );
                // ".x" is tested on and removed from the part before the pipe, so
                // "ilogic.x" becomes "ilogic" while "ilogic|A.x" keeps "ilogic" unchanged.
                if (subObjectId[0].EndsWith(".x"))
                {
                    tabbedPaneAutomationId = subObjectId[0].Substring( 0, subObjectId[0].Length - ".x".Length );
                }
                else
                {
                    tabbedPaneAutomationId = subObjectId[0];
                }
            }
            else if (_IsDockPaneButton( action ))
            {
                // All four button suffixes (".x", ".1", ".2", ".3") are two characters, so
                // removing two characters gives the pane id, e.g. "Model.1" gives "Model".
                tabbedPaneAutomationId = tabbedPaneAutomationId.Substring( 0, tabbedPaneAutomationId.Length - 2 );
            }
            else if (_IsSearchBarEditor( action ))
            {
                tabbedPaneAutomationId = tabbedPaneAutomationId.Substring( 0, tabbedPaneAutomationId.Length - ".SearchBar.Edit".Length );
            }
            else if (_IsSubObjectAction( action ))
            {
                string[] subObjectParts = tabbedPaneAutomationId.Split( '|' );
                tabbedPaneAutomationId = subObjectParts[0];
            }

            return tabbedPaneAutomationId;
        }

        /// <summary>
        /// Finds the element of an iLogic action. Without a pipe the element is looked up directly in the dock pane,
        /// with a pipe the element is looked up inside the visible tab, which must be active.
        /// </summary>
        /// <param name="action">The iLogic action to play</param>
        /// <param name="subRoot">The dock pane to find the element in</param>
        /// <returns>The element to perform the action on</returns>
        private UIAutomationClient.IUIAutomationElement _FindILogicElement( UserActionBase action, UIAutomationClient.IUIAutomationElement subRoot )
        {
            UIAutomationClient.IUIAutomationElement element = null;
            string[] subObjectId = action.AutomationId.Split( '|' );
            // Ids with more than one pipe fall through both branches and return null.
            if (subObjectId.Length == 1)
            {
                // It is possible the action is on the dock pane button. The dock pane button will not have a pipe (|)
                element = UiaContext.FindByAutomationId( subRoot, action.AutomationId );
            }
            else if (subObjectId.Length == 2)
            {
                //no point in trying to locate item when ilogic tab isn't active
                if (!_IsTabActive( subRoot.CurrentNativeWindowHandle, GetTabbedPaneAutomationId( action ) )) { return null; }
                //
                // The object is contained inside the dock pane, unless it happens to be a currently visible tab inside
                // the dock pane. The pipe represents this. The app id of the tabbed pane will inside the panel and is
                // followed by a pipe "|". Following the pipe are the AutomationIds of the controls inside the pane to
                // get to the object. Since the second part of the AutomationId is stored as a string, it must be broken
                // apart by the dots process the ids one after the other to get to the AutomationObject "Box to the dock pane name
                // Just in case the action is on the tabbed panel we have to support it
                //
                string[] subPath = subObjectId[1].Split( '.' );
                // The first path segment is replaced by "pane|" so that the lookup chain starts
                // from the tabbed pane, e.g. "ilogic|Rules.Tree" gives the path ["ilogic|",
                // "Tree"].
                subPath[0] = subObjectId[0] + "|";
                element = WinFormActionPlayer.FindWinFormUiaElement( subPath, subRoot );
            }

            return element;
        }

        /// <summary>
        /// Finds the search bar control. There are two situations, if the action is "move" then the object is (DockPaneID).SearchBar,
        /// if the action is anything else then the object is the automationId with SearchBar backed out.
        ///
        /// The requires the full hirachy of automationIds which is why AutomationId is being split
        /// for example "Search.1.SearchBox" will become "Search" that is the visible tab 
        /// and Search.1 will be the "SearchBar" stack inside. finally "Search.1.SearchBox" is the actual edit box.
        /// </summary>
        /// <param name="automationId">The AutomationId of the search bar item</param>
        /// <param name="tabCtrl">The dock pane to find the search bar in</param>
        /// <returns>The Search box element to perform the action on</returns>
        private UIAutomationClient.IUIAutomationElement _FindSearchBarItem( string automationId, UIAutomationClient.IUIAutomationElement tabCtrl )
        {
            // Expects ids of the form "Tab.SearchBar.Item". For "Search.SearchBar.Box",
            // searchBarEndIndex is 16 and searchBarIndex is 6, so the tab id is "Search" and the
            // bar id is "Search.SearchBar". Ids without that shape make Substring throw.
            int searchBarEndIndex = automationId.LastIndexOf('.');
            int searchBarIndex = searchBarEndIndex - "SearchBar".Length - 1;

            string tabAutomationId = automationId.Substring( 0, searchBarIndex );
            UIAutomationClient.IUIAutomationElement visibleTabElement = UiaContext.FindByAutomationId( tabCtrl, tabAutomationId );
            string searchBarId = automationId.Substring( 0, searchBarEndIndex );

            // Each lookup uses the previous result as its root, so a missing tab or bar element
            // cascades into the next FindByAutomationId call.
            UIAutomationClient.IUIAutomationElement searchBarElement = UiaContext.FindByAutomationId( visibleTabElement, searchBarId );
            UIAutomationClient.IUIAutomationElement element = UiaContext.FindByAutomationId( searchBarElement, automationId );

            return element;
        }

        /// <summary>
        /// Finds the search bar tool item control. The location of the tool should be to the right of the model tab.
        ///
        /// If this function is called the tabCtrl must be set to the model tab pane as that is the only way to make the
        /// tool search tool visible
        /// for example "SearchToolBarClearItem" or "SearchToolBarUnresolvedItem" or "SearchToolBarOutOfDateItem"
        /// </summary>
        /// <param name="automationId">The AutomationId of the tool item</param>
        /// <param name="tabCtrl">The dock pane to find the search bar in</param>
        /// <returns>The Search box element to perform the action on</returns>
        private UIAutomationClient.IUIAutomationElement _FindSearchBarToolItem( string automationId, UIAutomationClient.IUIAutomationElement tabCtrl )
        {
            // The first pane-typed element under the model dock pane is taken as the tool bar
            // host; the tool items are then searched among all its descendants.
            UIAutomationClient.IUIAutomationElement toolBarHandler = UiaContext.FindByControlType( tabCtrl, UIAutomationClient.UIA_ControlTypeIds.UIA_PaneControlTypeId );
            if (toolBarHandler == null)
            {
                return null;
            }

            return UiaContext.FindByAutomationId( toolBarHandler, automationId, UIAutomationClient.TreeScope.TreeScope_Descendants );
        }

        /// <summary>
        /// Finds the dock pane button control. This can be in the dock pane itself or it is a button contained in the tab
        /// control of the dock pane. The automationId will determine if the tabCtrl is the pane that
        /// is being searched in the dock pane or it is the pane button.
        /// </summary>
        /// <param name="automationId">The AutomationId of the item to click</param>
        /// <param name="tabCtrl">The dock pane that contains the item</param>
        /// <returns></returns>
        private UIAutomationClient.IUIAutomationElement _FindDockPaneButton( string automationId, UIAutomationClient.IUIAutomationElement tabCtrl )
        {
            UIAutomationClient.IUIAutomationElement element;
            // Only the ".x" button lives inside the tabbed pane; buttons ending ".1", ".2" or ".3"
            // are looked up directly under the dock pane.
            if (!automationId.EndsWith( ".x" ))
            {
                element = UiaContext.FindByAutomationId( tabCtrl, automationId );
            }
            else
            {
                string tabbedPaneAutomationId = automationId.Substring( 0, automationId.Length - ".x".Length );
                UIAutomationClient.IUIAutomationElement pane = UiaContext.FindByAutomationId( tabCtrl, tabbedPaneAutomationId );
                element = UiaContext.FindByAutomationId( pane, automationId );
            }

            return element;
        }

        /// <summary>
        /// Finds the drag drop control for the tab object. This object is always in the dock pane tab control.
        /// </summary>
        /// <param name="automationId">The AutomationId of the drag drop element</param>
        /// <param name="tabCtrl">The dock pane that contains the tabbed pane</param>
        /// <returns></returns>
        private UIAutomationClient.IUIAutomationElement _FindDragDropElement( string automationId, UIAutomationClient.IUIAutomationElement tabCtrl )
        {
            string tabbedPanelAutomationId = automationId.Substring( 0, automationId.Length - ".DragDrop".Length );
            // Need to reference the dockpane id You cannot just use ((UserActionBase)action).AutomationId.Because its not
            // On the main dock pane One must drill down into the pane
            UIAutomationClient.IUIAutomationElement pane = UiaContext.FindByAutomationId( tabCtrl, tabbedPanelAutomationId );
            UIAutomationClient.IUIAutomationElement element = UiaContext.FindByAutomationId( pane, automationId );

            return element;
        }

        /// <summary>
        /// Finds the command button that is an item on the panel itself. It will be in the tabbed pane which
        /// is indicated by the automation string. No special check is needed.
        /// </summary>
        /// <param name="automationId">The AutomationId of the sub object</param>
        /// <param name="tabCtrl">The tabbed pane that contains the command button "Pane.doSomething"</param>
        /// <returns></returns>
        private UIAutomationClient.IUIAutomationElement _FindSubElement( string automationId, UIAutomationClient.IUIAutomationElement tabCtrl )
        {
            string[] subObjectId = automationId.Split( '|' );
            UIAutomationClient.IUIAutomationElement element = UiaContext.FindByAutomationId( tabCtrl, subObjectId[0] );
            if (subObjectId.Length == 1)
            {
                // No need to dig into the tabbed pane if the the owner of the action is the tab
                return element;
            }

            string[] path = subObjectId[1].Split( '.' );
            // The id is rebuilt cumulatively, so "Pane|A.B" is looked up as "Pane|A" and then
            // "Pane|A.B". Each step searches under the previous match, and once any step misses,
            // the result stays null.
            automationId = subObjectId[0] + "|";
            foreach (string part in path)
            {
                automationId += part;
                element = element != null ? UiaContext.FindByAutomationId( element, automationId ) : null;
                automationId += ".";
            }

            return element;
        }

        /// <summary>
        /// Finds the main dock pane since that dock pane contains the search bar if there is one
        /// </summary>
        /// <returns>The main HWND</returns>
        private IntPtr _FindModelDockPaneHwnd()
        {
            // The HWND queries are marshalled to the application's dispatcher because UiaTerm is
            // accessed on that thread.
            return InventorDispatcher.Invoke( () => UiaTerm.Instance.GetModelDockPaneHwnd() );
        }

        private IntPtr _FindDockPaneHwnd( string automationId )
        {
            return InventorDispatcher.Invoke( () => UiaTerm.Instance.GetDockPaneHwnd( automationId ) );
        }

        private Boolean _IsTabActive( IntPtr handle, string automationId )
        {
            return InventorDispatcher.Invoke( () => UiaTerm.Instance.IsDockPaneTabActive( (ulong)handle, automationId ) );
        }

        protected override void _Play( UserActionValue action )
        {
            // Drag-drop is replayed by the application itself from the recorded value, not through
            // a UIA element, so the base player and the search bar path are bypassed.
            if (_IsDragDropAction( action ))
            {
                InventorDispatcher.Invoke( () =>
                {
                    UiaTerm.Instance.PlayPaneDragDropAction( action.NewValue );
                });

                return;
            }

            if (!_CallPlaySearchBarActions( action ))
            {
                base._Play( action );
            }
            else
            {
                _PlaySearchBarActions( action );
            }
        }

        protected override void _Play( MouseActionEx action)
        {
            _PlayMouseActionExOnWinFormControl( action );
        }

        protected override void _Play(UserActionSelection action)
        {
            UIAutomationClient.IUIAutomationSelectionItemPattern selectItemPattern = this.Target.GetCurrentPattern(UIAutomationClient.UIA_PatternIds.UIA_SelectionItemPatternId) as UIAutomationClient.IUIAutomationSelectionItemPattern;
            // Re-selecting an already selected item is played without the automatic focus change,
            // which is skipped only in that case.
            if (selectItemPattern != null && action.SelectionType == SelectionType.Select && selectItemPattern.CurrentIsSelected != 0)
            {
                UiaContext.PlayWithoutAutoSetFocus(() =>
                {
                    base._Play(action);
                });
            }
            else
            {
                base._Play(action);
            }
        }

        protected override void _Play( UserActionInvoke action )
        {
            if (!_CallPlaySearchBarActions( action ))
            {
                base._Play( action );
            }
            else
            {
                _PlaySearchBarActions( action );
            }
        }

        protected override void _Play( UserActionToggle action )
        {
            if (!_CallPlaySearchBarActions( action ))
            {
                base._Play( action );
            }
            else
            {
                _PlaySearchBarActions( action );
            }
        }

        private void _PlaySearchBarActions( UserActionBase action )
        {
            // The click puts keyboard focus into the search control before the typed characters
            // are sent.
            Autodesk.UiaSupport.InputHelper.SynthesizeMouseClick( Target );

            UserActionValue valueAction = action as UserActionValue;
            if (valueAction != null)
            {
                // The sync event is reset before typing so that a later wait observes only the
                // changes caused by this input.
                Autodesk.UiaSupport.UIASupport.RvecChangeSyncEvent.Reset();
                // Can't "CallPlaySetValue" as that calls set focus which will fail if on search bar
                string newVal = valueAction.NewValue;
                // Each character is sent as a separate key press; an empty value sends nothing
                // after the click.
                for (int i = 0; i < newVal.Length; i++)
                {
                    Autodesk.UiaSupport.InputHelper.SimulateKeyboardInput(newVal[i]);
                }
            }
        }

        private bool _CallPlaySearchBarActions( UserActionBase action )
        {
            if (_IsSearchBarAction( action ))
            {
                return true;
            }
            else if (_IsSearchBarToolItemAction( action ))
            {
                return true;
            }

            return false;
        }

        private bool _IsDockPaneButton( UserActionBase action )
        {
            return (action.AutomationId.EndsWith( ".x" ))
            || (action.AutomationId.EndsWith( ".1" ))
            || (action.AutomationId.EndsWith( ".2" ))
            || (action.AutomationId.EndsWith( ".3" ));
        }

        private bool _IsSearchBarEditor( UserActionBase action )
        {
            return action.AutomationId.EndsWith( ".SearchBar.Edit" );
        }

        private bool _IsILogicAction( UserActionBase action )
        {
            // This is a case-sensitive substring match, so any id containing "ilogic" anywhere is
            // routed as an iLogic action.
            return action.AutomationId.Contains( "ilogic" );
        }

        private bool _IsSearchBarAction( UserActionBase action )
        {
            if (action.AutomationId.Contains( "SearchBar" )) {
               return true;
            }

            return false;
        }
        private bool _IsSearchBarToolItemAction( UserActionBase action )
        {
            if (action.AutomationId == "SearchToolBarClearItem")
            {
                return true;
            }
            else if (action.AutomationId == "SearchToolBarUnresolvedItem")
            {
                return true;
            }
            else if (action.AutomationId == "SearchToolBarOutOfDateItem")
            {
                return true;
            }

            return false;
        }

        private bool _IsDragDropAction( UserActionBase action )
        {
            return action.AutomationId.EndsWith( ".DragDrop" );
        }

        private bool _IsSubObjectAction( UserActionBase action )
        {
            return action.AutomationId.Contains( '|' );
        }
    }
}
