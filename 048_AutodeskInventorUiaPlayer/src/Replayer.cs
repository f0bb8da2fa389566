using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Threading;
using System.Xml;
using Autodesk.Inventor.Prompter;
using Autodesk.Inventor.UiaModel;
using Autodesk.UiaSupport;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource(AutomationObjectSource.ManipulationAction)]
    class ManipulationActionReplayer : UiaActionPlayer
    {
        protected override void _Play(UserActionManipulation action)
        {

        }

        /// <summary>
        /// The target is an item of the active scene view's item container, looked up by
        /// AutomationId. Returns null when there is no active view, no element, or no container
        /// pattern.
        /// </summary>
        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            IntPtr activeSceneViewHwnd = _FindActiveSceneViewHwnd();
            if (activeSceneViewHwnd == IntPtr.Zero)
            {
                return null;
            } //edn of if block

            IUIAutomationElement elementActiveSceneView = UiaContext.Automation.ElementFromHandle(activeSceneViewHwnd);
            if (elementActiveSceneView == null)
            {
                return null;
            } //edn of if block

            IUIAutomationItemContainerPattern container = elementActiveSceneView.GetCurrentPattern(UIA_PatternIds.UIA_ItemContainerPatternId) as IUIAutomationItemContainerPattern;
            if(container == null)
            {
                return null;
            } //edn of if block
            IUIAutomationElement target = container.FindItemByProperty(null, UIA_PropertyIds.UIA_AutomationIdPropertyId, action.AutomationId);

            return target;
        } //end of method

        IntPtr _FindActiveSceneViewHwnd()
        {
            // The scene view handle is fetched on the Inventor dispatcher thread, while the UIA
            // lookups stay on the calling thread.
            return UiaPlayer.InventorDispatcher.Invoke(() =>
            {
                return UiaTerm.Instance.GetActiveSceneViewHwnd();
            }
            );
        }
    } //end of class



    [UISource(AutomationObjectSource.MarkingMenu)]
    class MarkingMenuActionPlayer : RibbonActionPlayer
    {
        protected override void _Play(UserActionInvoke action)
        {
            UiaTerm.Instance.PlayInvoke(AutomationObjectSource.MarkingMenu, action.AutomationId);
            base._Play(action);
        }

        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            // Marking menu XML validation always reports it can play, so it never waits for a
            // target.
            if (action is XmlValidation)
            {
                return true; //Marking menu validation failed randomly
            }

            return base._CanPlay(action, ctx);
        }

        protected override void _Play(ActionValidation action)
        {
            if (action is XmlValidation)
            {
                // The validation name "Complete" selects a full dump of the marking menu. Any
                // other name, including null, selects a partial one.
                bool markingMenuComplete = action.Name != null && action.Name == "Complete";
                string resultString = UiaTerm.Instance.DumpMarkingMenu(markingMenuComplete);

                // An empty dump is treated as a failure rather than stored as an empty result.
                if (!string.IsNullOrEmpty(resultString))
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(resultString);
                    CaseResult.Append(new XmlResult() { Node = xmldoc });
                }
                else
                {
                    throw new PlayerException("Cannot dump Marking Menu!");
                } //end of if-else
            }
            else
            {
                base._Play(action);
            } //edn of if-else
        } //end of method
    } //end of class


    [UISource(AutomationObjectSource.MaterialUI)]
    class MaterialUIActionPlayer : UiaActionPlayer
    {
        protected override void _Play(UserActionInvoke action)
        {
            IUIAutomationInvokePattern pattern = this.Target.GetCurrentPattern(UIA_PatternIds.UIA_InvokePatternId) as IUIAutomationInvokePattern;
            pattern.Invoke();
        } //end of method

        protected override void _Play(UserActionValue action)
        {
            IUIAutomationValuePattern pattern = this.Target.GetCurrentPattern(UIA_PatternIds.UIA_ValuePatternId) as IUIAutomationValuePattern;
            pattern.SetValue(action.NewValue);
        }

        protected override void _Play(UserActionToggle action)
        {
            IUIAutomationTogglePattern pattern = Target.GetCurrentPattern(UIA_PatternIds.UIA_TogglePatternId) as IUIAutomationTogglePattern;
            pattern.Toggle();
        } //end of method

        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            // With no ancestor name, hwnd stays zero and ElementFromHandle gets IntPtr.Zero, so
            // the search root then depends on what UIA returns for a zero handle.
            IntPtr hwnd = IntPtr.Zero;

            //MUI dialogs must have a name which is the same as Dialog caption...
            if (!string.IsNullOrEmpty(action.WindowAncestorName))
            {
                hwnd = NativeHelper.FindDialogByCaption(action.WindowAncestorName);
                if (hwnd == IntPtr.Zero)
                {
                    return null;
                } //end of if block
            } //end of if block

            // A missing dialog returns null early, so a failed caption lookup never falls back to
            // a zero handle.
            IUIAutomationElement mainWindow = UiaContext.Automation.ElementFromHandle(hwnd);

            string targetName = action.Name;
            string targetParentName = action.ParentName;
            if (string.IsNullOrEmpty(targetParentName) == false)
            {
                // If the parent is not found, the search falls back to the dialog root instead of
                // failing.
                IUIAutomationElement parent = mainWindow == null ? null : UiaContext.FindByName(mainWindow, targetParentName, TreeScope.TreeScope_Descendants);
                if (parent == null)
                {
                    parent = mainWindow;
                } //edn of if block

                mainWindow = parent;
            } //end of if block

            // With no target name, the parent or the dialog itself becomes the target.
            if (string.IsNullOrEmpty(targetName) == false)
            {
                mainWindow = mainWindow == null ? null : UiaContext.FindByName(mainWindow, targetName, TreeScope.TreeScope_Descendants);
            } //end of if block

            IUIAutomationElement target = mainWindow == null ? null : mainWindow;
            return target;
        } //end of method
    } //end of class

    [UISource(AutomationObjectSource.MFGInteropPanel)]
    class MFGInteropPanelActionPlayer: UiaActionPlayer
    {
        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            IntPtr hwnd = _FindDockPaneHwnd(action.WindowAncestorAutomationId);

            if (hwnd == IntPtr.Zero)
            {
                return null;
            } //end of if block

            IUIAutomationElement elementMfgInteropPanel = UiaContext.Automation.ElementFromHandle(hwnd);

            if (elementMfgInteropPanel == null)
            {
                return null;
            } //end of if block

            // Controls are searched under the panel's "userControl" element, which keeps them
            // apart from same-id elements in the dock frame.
            IUIAutomationElement elementUserControl = UiaContext.FindByAutomationId(elementMfgInteropPanel, "userControl", TreeScope.TreeScope_Descendants);

            if (elementUserControl == null)
            {
                return null;
            } //end of if block

            return UiaContext.FindByAutomationId(elementUserControl, action.AutomationId, TreeScope.TreeScope_Descendants);
        } //end of method

        IntPtr _FindDockPaneHwnd(string automationId)
        {
            return UiaPlayer.InventorDispatcher.Invoke(() =>
            {
                return UiaTerm.Instance.GetDockPaneHwnd(automationId);
            }
            );
        }
    }

    /// <summary>
    /// The action player for the Inventor's Mini Toolbar UI widgets.
    /// </summary>
    /// <seealso cref="Autodesk.Inventor.UiaPlayer.ActionPlayerBase" />
    [UISource(AutomationObjectSource.MiniToolbar)]
    class MiniToolbarActionPlayer : ActionPlayerBase
    {
        public MiniToolbarActionPlayer():base("MiniToolbar")
        {
            this.RunOnThread = UiaThread.UIA;
        }

        protected override void _Play(UserActionInvoke action)
        {
            string cmd = action.AutomationId;

            if (string.IsNullOrEmpty(cmd))
            {
                throw new PlayerException("NULL AutomationId");
            }

            // The call is posted asynchronously and waited on for at most 2 seconds, because the
            // invoke can block in the command it starts. Only a completed false result counts as a
            // failure. A timeout passes without an error.
            DispatcherOperation<bool> dop = UiaPlayer.InventorDispatcher.InvokeAsync(() =>
            {
                return UiaTerm.Instance.PlayInvoke(AutomationObjectSource.MiniToolbar, cmd);
            });

            if (dop.Wait(TimeSpan.FromSeconds(2)) == DispatcherOperationStatus.Completed && dop.Result == false)
            {
                throw new PlayerException($"Failed to replay the MiniToolbar command {cmd}");
            }

        } //end of method

        protected override void _Play(UserActionValue action)
        {
            string aid = action.AutomationId;
            if (string.IsNullOrEmpty(aid))
            {
                throw new PlayerException("NULL Item Id");
            } //end of if block

            IUIAutomationElement elementInventor = UiaContext.FindInventor();
            if (elementInventor == null)
            {
                throw new PlayerException("Failed to find Inventor!");
            } //end of if block

            IUIAutomationElement elementMiniToolbar = UiaContext.FindByAutomationId(elementInventor, "FWxMiniToolbarAccessible", TreeScope.TreeScope_Children);
            if (elementMiniToolbar == null)
            {
                throw new PlayerException("Failed to find Mini Toolbar!");
            } //end of if block

            IUIAutomationElement element = UiaContext.FindByAutomationId(elementMiniToolbar, aid, TreeScope.TreeScope_Children);

            // If the item is not a direct child, the toolbar's item container pattern is searched
            // as a fallback.
            if (element == null)
            {
                IUIAutomationItemContainerPattern container = elementMiniToolbar.GetCurrentPattern(UIA_PatternIds.UIA_ItemContainerPatternId) as IUIAutomationItemContainerPattern;
                if (container != null)
                {
                    element = container.FindItemByProperty(null, UIA_PropertyIds.UIA_AutomationIdPropertyId, aid);
                }
            }

            if (element != null)
            {
                IUIAutomationValuePattern value = element.GetCurrentPattern(UIA_PatternIds.UIA_ValuePatternId) as IUIAutomationValuePattern;
                // The value is written only when it differs, compared with the current culture, so
                // an unchanged value does not fire a change.
                if (!string.Equals(value.CurrentValue, action.NewValue, StringComparison.CurrentCulture))
                {
                    value.SetValue(action.NewValue);//Set Value
                } //end of if block
            }
            else
            {
                throw new PlayerException($"Failed to find the MiniToolbar item {aid}");
            } //end of if-else
        } //end of method

    }

    /// <summary>
    /// The interface to Inventor player bridge.
    /// </summary>
    /// <threadsafety static="true" instance="true" />
    public class ModuleInterface
    {
        /// <summary>
        /// The factory to create UIA term expert objects for Inventor.
        /// </summary>
        static UiaTermFactory _UiaTermFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleInterface"/> class.
        /// </summary>
        public ModuleInterface()
        {
            // The factory is static and created on first construction. This check is not
            // synchronized.
            if (_UiaTermFactory == null)
            {
                _UiaTermFactory = new UiaTermFactory();
            } //end of if block

            PlayerBridgeImpl.Initialize();
        } //end of constructor
    } //end of class

    /// <summary>
    /// Defines a custom tool tip. This definition matches the TOOLINFO structure.
    /// </summary>
    internal struct TOOLINFO
    {
        public int cbSize; //Size of this structure
        public int uFlags; //Flags that control the tool tip
        public IntPtr hwnd; //Window or control that the tool tip is for
        public IntPtr uId; //Application-supplied identifier (maximized button etc.)
        public RECT rect;
        public IntPtr hinst;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpszText; //Actual text in tool tip
        public IntPtr lParam; //32 bits of application supplied value

        #region - - Constructors - -
        /// <summary>
        /// Initializes the structure with the specified data.
        /// </summary>
        /// <param name="tien">The tool information to copy from.</param>
        public TOOLINFO(TOOLINFO_ENUM tien)
        {
            //create a StringBuilder with capacity 1024
            StringBuilder sb = new StringBuilder(1024);
            sb.Append('\0');
            sb.Append('*', sb.Capacity - 8);

            //copy the parameters over
            this.cbSize = tien.cbSize;
            this.uFlags = tien.uFlags;
            this.hwnd = tien.hwnd;
            this.uId = tien.uId;
            this.rect = tien.rect;
            this.hinst = tien.hinst;
            this.lpszText = sb.ToString();
            this.lParam = tien.lParam;
        }
        #endregion
    } //end of struct
} //end of namespace
