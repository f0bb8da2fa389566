/*
 * Holds the process-wide UI Automation client and the search helpers that action players use to
 * locate Inventor windows, dialogs, menus and controls. Initialize must run before any helper,
 * because each one builds its conditions, walkers or cache requests from the static Automation
 * object; Uninitialize clears that object again. Most helpers are extension methods on an element:
 * they build a property condition, or an AND of several, and return the first match within the
 * given scope, which defaults to direct children. Another group starts from the Inventor main
 * frame returned by FindInventor. The raw-view variants attach a cache request so the search also
 * covers elements the control view hides. Calls that depend on window state inside Inventor are
 * marshalled to UiaPlayer.InventorDispatcher.
 */
using System;
using System.Diagnostics;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;
using System.Windows.Threading;

namespace Autodesk.Inventor.UiaPlayer
{
    //
    // Inventor UIA Context
    //
    static class UiaContext
    {
        /// <summary>
        /// Creates the automation client, then runs FindInventor and discards its result. The
        /// method returns true whenever it completes, because a missing Inventor window only makes
        /// FindInventor return null.
        /// </summary>
        static public bool Initialize()
        {
            Automation = new UIAutomationClient.CUIAutomation8Class();

            FindInventor();

            return true;
        }
        /// <summary>
        /// Until Initialize runs again, every helper that reads Automation fails with a null
        /// reference.
        /// </summary>
        static public void Uninitialize()
        {
            Automation = null;
        }
        /// <summary>
        /// IUIAutomation2 is the interface that exposes AutoSetFocus, which PlayWithoutAutoSetFocus
        /// toggles. The private setter means only Initialize and Uninitialize replace the client.
        /// </summary>
        static public UIAutomationClient.IUIAutomation2 Automation { get; private set; }

        //
        // Accessor
        //
        static public UIAutomationClient.IUIAutomationElement FindByControlType(this UIAutomationClient.IUIAutomationElement parent, int controlType, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            // Returns the first element, in scope order, whose control type id equals controlType,
            // or null when none matches.
            IUIAutomationElement e = parent.FindFirst(scope, UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, controlType));
            return e;
        }
        static public UIAutomationClient.IUIAutomationElement FindByLocalizedControlType(this UIAutomationClient.IUIAutomationElement parent, string controlType, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            // Matching uses the localized control type string, so the value passed must be in the
            // language the UI reports.
            IUIAutomationElement e = parent.FindFirst( scope, UiaContext.Automation.CreatePropertyCondition( UIAutomationClient.UIA_PropertyIds.UIA_LocalizedControlTypePropertyId, controlType ) );
            return e;
        }
        static public UIAutomationClient.IUIAutomationElement FindByName(this UIAutomationClient.IUIAutomationElement parent, string name, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationElement e = parent.FindFirst(scope, UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, name));
            return e;
        }
        /// <summary>
        /// Name and button control type must both match, so a non-button element with the same name
        /// is passed over.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindButtonByName(this UIAutomationClient.IUIAutomationElement parent, string name, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationCondition c = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, name);
            IUIAutomationCondition buttonc = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_ControlTypeIds.UIA_ButtonControlTypeId);
            IUIAutomationCondition andc = UiaContext.Automation.CreateAndCondition(c, buttonc);
            return parent.FindFirst(scope, andc);
        }
        static public UIAutomationClient.IUIAutomationElement FindByAutomationId(this UIAutomationClient.IUIAutomationElement parent, string automationId, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationElement e = parent.FindFirst(scope, UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_AutomationIdPropertyId, automationId));
            return e;
        }
        /// <summary>
        /// A plain FindFirst could return an element that has the id but lacks the pattern.
        /// Instead, all elements with the id are fetched, and the first one in FindAll order that
        /// supports patternId is returned, or null.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindByAutomationIdAndPatternId(this UIAutomationClient.IUIAutomationElement parent, string automationId, int patternId, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationCondition c0 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_AutomationIdPropertyId, automationId);
            IUIAutomationElementArray elements = parent.FindAll(scope, c0);
            if (elements != null)
            {
                for (int i = 0; i < elements.Length; i++)
                {
                    IUIAutomationElement e = elements.GetElement(i);
                    if (e != null && e.GetCurrentPattern(patternId) != null)
                    {
                        return e;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Elements reported as offscreen are excluded, so an id shared by a hidden and a visible
        /// control resolves to the visible one.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindVisibleByAutomationId(this UIAutomationClient.IUIAutomationElement parent, string automationId, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationCondition c0 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_IsOffscreenPropertyId, false);
            IUIAutomationCondition c1 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_AutomationIdPropertyId, automationId);
            IUIAutomationElement e = parent.FindFirst(scope, UiaContext.Automation.CreateAndCondition(c0, c1));
            return e;
        }

        /// <summary>
        /// Null or empty criteria are left out of the condition. With only a name the search
        /// matches by name, with only an id it matches by id, and with both a match must have both.
        /// A null parent, or two empty criteria, returns null without searching.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindByAutomationIdAndName(this UIAutomationClient.IUIAutomationElement parent, string automationId, string name, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children )
        {
            if( parent is null )
            {
                return null;
            }
            if ( string.IsNullOrEmpty(automationId) && string.IsNullOrEmpty(name) )
            {
                return null;
            }

            // Starting from the true condition lets each optional criterion be ANDed on without
            // special handling for the first one.
            IUIAutomationCondition predicate = UiaContext.Automation.CreateTrueCondition();

            if ( string.IsNullOrEmpty(name) == false )
            {
                IUIAutomationCondition c = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, name);
                predicate = UiaContext.Automation.CreateAndCondition(predicate, c);
            }
            if ( string.IsNullOrEmpty(automationId) == false )
            {
                IUIAutomationCondition c = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_AutomationIdPropertyId, automationId);
                predicate = UiaContext.Automation.CreateAndCondition(predicate, c);
            }


            IUIAutomationElement e = parent.FindFirst(scope, predicate);
            return e;
        }
        static public UIAutomationClient.IUIAutomationElement FindByClassName( this UIAutomationClient.IUIAutomationElement parent, string className, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationElement e = parent.FindFirst(scope, UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ClassNamePropertyId, className));
            return e;
        }
        /// <summary>
        /// The index is one-based over children in the control view. For index 3, the walker takes
        /// the first child, then moves to the next sibling twice as index falls from 3 to 2 to 1,
        /// and stops at 0, giving the third child. An index of zero or below returns null, as does
        /// an index past the last child once the walker runs out.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindByIndex( this UIAutomationClient.IUIAutomationElement parent, int index )
        {
            IUIAutomationElement e = null;
            IUIAutomationTreeWalker rawViewWalker = UiaContext.Automation.ControlViewWalker;
            if ( rawViewWalker is not null && index > 0)
            {
                e = rawViewWalker.GetFirstChildElement( parent );
                while ( e is not null && --index > 0 )
                {
                    e = rawViewWalker.GetNextSiblingElement( e );
                }
            }
            return e;
        }

        /// <summary>
        /// Only the "Dialog" feature is recognized; it maps to a search of direct children by the
        /// class name "#32770". Any other feature returns null.
        /// </summary>
        static public IUIAutomationElement FindByFeature( this UIAutomationClient.IUIAutomationElement parent, string feature )
        {
            IUIAutomationElement e = null;
            if ( feature == "Dialog" )
            {
                e = parent.FindByClassName("#32770" );
            }
            return e;
        }
        /// <summary>
        /// The menu item control type and the name are ANDed and handed to NativeHelper, so the
        /// search root is chosen there rather than by a parent element.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindContextMenuItem(string name)
        {
            IUIAutomationCondition c0 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_ControlTypeIds.UIA_MenuItemControlTypeId);
            IUIAutomationCondition c1 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, name);
            IUIAutomationCondition condition = UiaContext.Automation.CreateAndCondition(c0, c1);
            IUIAutomationElement e = NativeHelper.FindAutomationElementByCondition( condition );
            return e;
        }
        static public UIAutomationClient.IUIAutomationElement FindContextMenu()
        {
            IUIAutomationCondition c0 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ClassNamePropertyId, "ContextMenu" );
            IUIAutomationCondition c1 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ClassNamePropertyId, "ViewTypeMenu" );
            // Either class name is accepted, so the first element found that is a ContextMenu or a
            // ViewTypeMenu is returned.
            IUIAutomationCondition condition = UiaContext.Automation.CreateOrCondition( c0, c1 );
            IUIAutomationElement e = NativeHelper.FindAutomationElementByCondition( condition );

            return e;
        }
        static public UIAutomationClient.IUIAutomationElement FindComboBox()
        {
            // The search covers every descendant of the desktop, so the first ComboLBox found
            // anywhere is returned, not only one inside Inventor.
            IUIAutomationElement desktop = Automation.GetRootElement();
            IUIAutomationElement e = desktop.FindByClassName( "ComboLBox", TreeScope.TreeScope_Descendants );
            return e;
        }

        static public UIAutomationClient.IUIAutomationElement FindButton( string automationId )
        {
            // Any element type with this automation id matches, found anywhere under the desktop.
            IUIAutomationElement desktop = Automation.GetRootElement();
            IUIAutomationElement e = desktop.FindByAutomationId( automationId, TreeScope.TreeScope_Descendants );
            return e;
        }
        /// <summary>
        /// Looks only at direct children of the Inventor frame for a Win32 element of class
        /// "#32770", excluding the element named as the Inventor command window so that window is
        /// never returned. Returns null when Inventor is not found.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindChildDialog()
        {
            IUIAutomationCondition c0 = Automation.CreatePropertyCondition( UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId, "Win32");
            IUIAutomationCondition c1 = Automation.CreatePropertyCondition( UIAutomationClient.UIA_PropertyIds.UIA_ClassNamePropertyId, "#32770" );
            IUIAutomationCondition and0 = Automation.CreateAndCondition( c0, c1 );

            IUIAutomationCondition notSignInWindow = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, "Inventor Command Window - type '?' for help");
            IUIAutomationCondition and1 = Automation.CreateAndCondition( and0, Automation.CreateNotCondition( notSignInWindow ) );

            IUIAutomationElement inventor = FindInventor();
            IUIAutomationElement e = inventor?.FindFirst( TreeScope.TreeScope_Children, and1 );
            
            return e;
        }
        /// <summary>
        /// Returns the first direct child of the Inventor frame that is a WinForm window. Through
        /// the overload, it returns null when Inventor is not found.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindWinFormWindows()
        {
            IUIAutomationElement inventor = FindInventor();
            return FindWinFormWindows(inventor);
        }

        static public UIAutomationClient.IUIAutomationElement FindWinFormWindows(UIAutomationClient.IUIAutomationElement parent)
        {
            IUIAutomationCondition c0 = Automation.CreatePropertyCondition( UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId, "WinForm" );
            IUIAutomationCondition c1 = Automation.CreatePropertyCondition( UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_ControlTypeIds.UIA_WindowControlTypeId );
            if (parent is null)
            {
                return null;
            }
            IUIAutomationElement e = parent.FindFirst( TreeScope.TreeScope_Children, Automation.CreateAndCondition( c0, c1 ) );
            return e;
        }
        /// <summary>
        /// A null name returns null at once; otherwise only WinForm elements with that name match.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindWinFormElementByName(this UIAutomationClient.IUIAutomationElement parent, string name, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            if (name is null)
                return null;

            IUIAutomationCondition c0 = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId, "WinForm");
            IUIAutomationCondition c1 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, name);
            IUIAutomationCondition and = Automation.CreateAndCondition(c0, c1);
            return parent.FindFirst(scope, and);
        }

        /// <summary>
        /// Same as FindWinFormElementByName but matches the automation id; a null id returns null
        /// before any condition is built.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindWinFormElementByAutomationId(this UIAutomationClient.IUIAutomationElement parent, string automationId, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            if (automationId is null)
                return null;

            IUIAutomationCondition c0 = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId, "WinForm");
            IUIAutomationCondition c1 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_AutomationIdPropertyId, automationId);
            IUIAutomationCondition and = Automation.CreateAndCondition(c0, c1);
            return parent.FindFirst(scope, and);
        }
        /// <summary>
        /// Searches for a WinForm menu in this order: directly under each top-level window on the
        /// desktop, directly under the Inventor frame, one level below each direct child of that
        /// frame, and finally anywhere under the iLogic browser dock pane. The first match ends the
        /// search. Null means no menu was found, or Inventor or the pane is missing.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindWinFormPopupMenu()
        {
            IUIAutomationCondition framework = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId, "WinForm");
            IUIAutomationCondition ct = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_ControlTypeIds.UIA_MenuControlTypeId);
            IUIAutomationCondition andCondition = Automation.CreateAndCondition(framework, ct);

            IUIAutomationElement popupMenuRoot = null;

            // First find from the ContextMenus from the desktop as another top level window.
            IUIAutomationCondition windowCondition = Automation.CreatePropertyCondition( UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIAutomationClient.UIA_ControlTypeIds.UIA_WindowControlTypeId );
            IUIAutomationElementArray windows = Automation.GetRootElement().FindAll( TreeScope.TreeScope_Children, windowCondition );
            if ( windows != null )
            {
                for ( int i = 0; i < windows.Length; i++ )
                {
                    IUIAutomationElement window = windows.GetElement(i);
                    if ( window != null )
                    {
                        popupMenuRoot = window.FindFirst( TreeScope.TreeScope_Children, andCondition );
                        if ( popupMenuRoot != null )
                        {
                            return popupMenuRoot;
                        }
                    }
                }
            }

            // Then find from the Inventor window.
            IUIAutomationElement inventor = FindInventor();
            if (inventor is null)
                return null;

            popupMenuRoot =  inventor.FindFirst( TreeScope.TreeScope_Children, andCondition );
            if ( popupMenuRoot != null )
            {
                return popupMenuRoot;
            }

            // Each direct child of the Inventor frame, whatever its type, is searched one level
            // down for the menu.
            IUIAutomationElementArray windowsOfInventorProcess = inventor.FindAll( TreeScope.TreeScope_Children, Automation.CreateTrueCondition() );
            if( windowsOfInventorProcess is not null )
            {
                for (int i = 0; i < windowsOfInventorProcess.Length; i++)
                {
                    IUIAutomationElement window = windowsOfInventorProcess.GetElement(i);
                    if (window != null)
                    {
                        popupMenuRoot = window.FindFirst(TreeScope.TreeScope_Children, andCondition);
                        if (popupMenuRoot != null)
                        {
                            return popupMenuRoot;
                        }
                    }
                }
            }

            // If the popupmenu is in iLogic Browser
            IntPtr hparent = UiaPlayer.InventorDispatcher.Invoke(
                new Func<IntPtr>(
                    () =>
                    {
                        return UiaTerm.Instance.GetDockPaneByNameHwnd("ilogic.treeeditor");
                    }
                )
            );
            if(hparent == IntPtr.Zero)
                return null;

            IUIAutomationElement browserRootElement = Automation.ElementFromHandle(hparent);
            if (browserRootElement is null)
                return null;

            popupMenuRoot = browserRootElement?.FindFirst(TreeScope.TreeScope_Descendants, andCondition);

            return popupMenuRoot;
        }

        /// <summary>
        /// Passes the current process id and the text "Autodesk Inventor" to
        /// WIN32API.FindWindowsWithText. It returns the first window found whose framework id is
        /// Win32 and whose automation id is FWxMainFrameAccessible. Any exception during the search
        /// is swallowed, so callers get null both when no frame exists and when the lookup failed.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindInventor()
        {
            try
            {
                IntPtr[] windowHndls = WIN32API.FindWindowsWithText(new IntPtr(Process.GetCurrentProcess().Id),
                                                                      "Autodesk Inventor");
                foreach (IntPtr hWnd in windowHndls)
                {
                    // The cache request fetches both properties in the same call that creates the
                    // element; the checks below read the Cached values rather than making another
                    // call.
                    IUIAutomationCacheRequest cacheRequest = Automation.CreateCacheRequest();
                    cacheRequest.AddProperty(UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId);
                    cacheRequest.AddProperty(UIAutomationClient.UIA_PropertyIds.UIA_AutomationIdPropertyId);
                    IUIAutomationElement frameMain = Automation.ElementFromHandleBuildCache(hWnd, cacheRequest);

                    if (frameMain != null && string.Equals(frameMain.CachedFrameworkId, "Win32")
                        && (string.Equals(frameMain.CachedAutomationId, "FWxMainFrameAccessible")))
                    {
                        return frameMain;
                    }
                }
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Considers the Win32 children of the Inventor frame whose localized control type is
        /// "dialog", and takes the first raw-view child of each. The first child with framework
        /// DirectUI and class TaskDialog is returned, so callers get the inner task dialog control
        /// rather than the dialog window.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindTaskDialog()
        {
            IUIAutomationElement inventor = FindInventor();
            if (inventor is null)
                return null;

            IUIAutomationCondition frameworkCondition = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId, "Win32");
            // This compares the localized string, so it matches only where the UI reports the
            // control type as "dialog".
            IUIAutomationCondition dialogCondition = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_LocalizedControlTypePropertyId, "dialog");

            IUIAutomationCondition andCondition = Automation.CreateAndCondition(frameworkCondition, dialogCondition);
            IUIAutomationElementArray elements = inventor.FindAll(TreeScope.TreeScope_Children, andCondition);
            if (elements == null)
                return null;

            for (int i = 0; i < elements.Length; i++)
            {
                IUIAutomationElement dialogElement = elements.GetElement(i);
                IUIAutomationElement dialogControl = Automation.RawViewWalker.GetFirstChildElement(dialogElement);
                if (dialogControl != null)
                {
                    string frameworkId = dialogControl.CurrentFrameworkId;
                    string className = dialogControl.CurrentClassName;
                    if (frameworkId == "DirectUI" && className == "TaskDialog")
                    {
                        return dialogControl;
                    }
                }
            }

            return null;
        }

        // Preload web controls for recording test case to cache more control AutoIDs
        // First find the web browser which is embedded in the current root element of Inventor
        // And then move the mouse cursor to send Hover event that will invoke the WM_GETOBJECT of Chrome widget to return IUIAutomation element for each web control
        static public void InitializeAppHomeRecording()
        {
            // Creates its own automation client for this call and clears it at the end, so any
            // Automation object set earlier is replaced and then left null. The web root search
            // result is not used.
            Initialize();

            IUIAutomationElement invRoot = null;
            IUIAutomationElement webRoot = null;
            FindWebRoot(out invRoot, out webRoot);

            invRoot = null;
            webRoot = null;
            Uninitialize();
        }

        /// <summary>
        /// Walks this chain: the Inventor frame, its MDIClient child, the InvWebBrowserUserControl
        /// host, the element named Inventor Home, the Chrome BrowserRootView under it, and finally
        /// the element with automation id "root". Each step uses null propagation, so a missing
        /// link leaves all later ones null. Returns true only when the root element is found;
        /// invHomeElement is set even when the method returns false.
        /// </summary>
        static public bool FindWebRoot(out IUIAutomationElement invHomeElement, out IUIAutomationElement webRootElement)
        {
            IUIAutomationElement inventorRoot = FindInventor();
            IUIAutomationElement childArea = inventorRoot?.FindByClassName("MDIClient");
            IUIAutomationElement webBrowerHost = childArea?.FindByAutomationId("InvWebBrowserUserControl", TreeScope.TreeScope_Descendants);
            invHomeElement = webBrowerHost?.FindByName("Inventor Home", TreeScope.TreeScope_Descendants);
            IUIAutomationCondition FrameworkCondition = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_FrameworkIdPropertyId, "Chrome");
            IUIAutomationCondition ClassNameCondition = Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ClassNamePropertyId, "BrowserRootView");
            IUIAutomationElement webHostContainer = invHomeElement?.FindFirst(TreeScope.TreeScope_Descendants, Automation.CreateAndCondition(FrameworkCondition, ClassNameCondition));
            if (webHostContainer is null)
            {
                webRootElement = null;
                return false;
            }

            webRootElement = webHostContainer.FindByAutomationId("root", TreeScope.TreeScope_Descendants);
            if (webRootElement is null)
            {
                webRootElement = webHostContainer.FindByAutomationId("root", TreeScope.TreeScope_Descendants);
            }

            return (webRootElement != null);
        }

        /// <summary>
        /// Delegates to FindRawElementBySingleProperty, so the search covers the raw view and
        /// caches the automation id on the result.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindRawElementByAutomationId(this UIAutomationClient.IUIAutomationElement parent, string id, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationElement e = parent.FindRawElementBySingleProperty(UIA_PropertyIds.UIA_AutomationIdPropertyId, id, scope);
            return e;
        }

        /// <summary>
        /// Matches data items with the given name. The ids array lists the two properties to cache
        /// on each returned element, the same two the condition tests.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElementArray FindAllRawItemsByName(this UIAutomationClient.IUIAutomationElement parent, string name, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            int[] ids = new int[] { UIA_PropertyIds.UIA_ControlTypePropertyId, UIA_PropertyIds.UIA_NamePropertyId };

            IUIAutomationCondition c0 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_ControlTypePropertyId, UIA_ControlTypeIds.UIA_DataItemControlTypeId);
            IUIAutomationCondition c1 = UiaContext.Automation.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId, name);
            IUIAutomationCondition and = UiaContext.Automation.CreateAndCondition(c0, c1);

            IUIAutomationElementArray e = parent.FindAllRawElementsByProperties(ids, and, scope);
            return e;
        }

        static public UIAutomationClient.IUIAutomationElement FindRawElementByControlType(this UIAutomationClient.IUIAutomationElement parent, int controlType, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationElement e = parent.FindRawElementBySingleProperty(UIA_PropertyIds.UIA_ControlTypePropertyId, controlType, scope);
            return e;
        }
        /// <summary>
        /// The cache request's tree filter is the raw view condition, so the search includes
        /// elements the default control view would skip. Every id in properties is fetched in the
        /// same call. A null parent returns null.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindRawElementByProperties(this UIAutomationClient.IUIAutomationElement parent, int[] properties, IUIAutomationCondition condition, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationCacheRequest cacheRequest = Automation.CreateCacheRequest();
            foreach (int id in properties)
            {
                cacheRequest.AddProperty(id);
            }

            cacheRequest.TreeFilter = Automation.RawViewCondition;

            if (parent is null)
                return null;

            IUIAutomationElement e = parent.FindFirstBuildCache(scope, condition, cacheRequest);
            return e;
        }
        /// <summary>
        /// Builds a single equality condition and caches the same property, so the result's Cached
        /// value for propertyId can be read without another call.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindRawElementBySingleProperty(this UIAutomationClient.IUIAutomationElement parent, int propertyId, object value, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationCondition condition = Automation.CreatePropertyCondition(propertyId, value);
            IUIAutomationCacheRequest cacheRequest = Automation.CreateCacheRequest();
            cacheRequest.AddProperty(propertyId);
            cacheRequest.TreeFilter = Automation.RawViewCondition;

            if (parent is null)
                return null;

            IUIAutomationElement e = parent.FindFirstBuildCache(scope, condition, cacheRequest);
            return e;
        }

        /// <summary>
        /// FindAll counterpart of FindRawElementByProperties, with the same raw view filter and
        /// caching. A null parent returns null.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElementArray FindAllRawElementsByProperties(this UIAutomationClient.IUIAutomationElement parent, int[] properties, IUIAutomationCondition condition, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationCacheRequest cacheRequest = Automation.CreateCacheRequest();
            foreach (int id in properties)
            {
                cacheRequest.AddProperty(id);
            }

            cacheRequest.TreeFilter = Automation.RawViewCondition;

            if (parent is null)
                return null;

            IUIAutomationElementArray result = parent.FindAllBuildCache(scope, condition, cacheRequest);
            return result;
        }
        /// <summary>
        /// With a true condition and the raw view filter, this returns the first element in scope
        /// order, children by default, including elements hidden from the control view.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindFirstRawElement(this UIAutomationClient.IUIAutomationElement parent, UIAutomationClient.TreeScope scope = UIAutomationClient.TreeScope.TreeScope_Children)
        {
            IUIAutomationCacheRequest cacheRequest = Automation.CreateCacheRequest();
            cacheRequest.TreeFilter = Automation.RawViewCondition;

            if (parent is null)
                return null;

            IUIAutomationElement e = parent.FindFirstBuildCache(scope, Automation.CreateTrueCondition(), cacheRequest);
            return e;
        }

        /// <summary>
        /// Uses the raw view walker, so the returned parent may be an element the control view
        /// would skip.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement GetParent(this UIAutomationClient.IUIAutomationElement child)
        {
           IUIAutomationElement parent= UiaContext.Automation.RawViewWalker.GetParentElement(child);
            return parent;
        }
        /// <summary>
        /// Also walks the raw view, so the previous sibling may be an element that control view
        /// walkers would not report.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement GetPreviousRawSibling(this UIAutomationClient.IUIAutomationElement sibling)
        {
            IUIAutomationElement previous = UiaContext.Automation.RawViewWalker.GetPreviousSiblingElement(sibling);
            return previous;
        }

        /// <summary>
        /// GetActiveWindow reports the active window attached to the calling thread's message
        /// queue, so it is called on the Inventor dispatcher thread. The result reaches
        /// hActiveWindow through the closure, and the value returned by Invoke is not used. A zero
        /// handle gives null.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement GetActiveWindowElement()
        {
            IntPtr hActiveWindow = IntPtr.Zero;
            UiaPlayer.InventorDispatcher.Invoke(
                new Func<IntPtr>(
                    () => 
                    {
                        return hActiveWindow = WIN32API.GetActiveWindow();
                    }
                )
            );

            if (hActiveWindow == IntPtr.Zero)
            {
                return null;
            }

            return UiaContext.Automation.ElementFromHandle(hActiveWindow);
        }

        /// <summary>
        /// Sets AutoSetFocus to 0 while action runs and puts back the previous value after it
        /// returns; a null action does nothing. Nested calls restore in the right order, because
        /// each one saves the value it found.
        /// </summary>
        public static void PlayWithoutAutoSetFocus(Action action)
        {
            if (null != action)
            {
                var oldvalue = Automation.AutoSetFocus;
                Automation.AutoSetFocus = 0; //Without Set Focus
                action();
                Automation.AutoSetFocus = oldvalue;
            }
        }

        /// <summary>
        /// Unlike the other handle lookups, this asks UiaTerm for the active frame handle on the
        /// calling thread rather than through the dispatcher, then wraps the handle as an element.
        /// </summary>
        static public UIAutomationClient.IUIAutomationElement FindActiveFrame()
        {
            IntPtr hFrame = UiaTerm.Instance.GetActiveFrameHwnd();
            return UiaContext.Automation.ElementFromHandle(hFrame);
        }
    }
}
