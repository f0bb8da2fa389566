using System;
using System.Linq;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// 用于存放Ribbon交互相关的常量.
    /// </summary>
    public sealed class Consts
    {
        /// <summary>
        /// Both product titles are kept because the main window title can be either one.
        /// </summary>
        public const string AUTODESK_INVENTOR = "Autodesk Inventor";
        public const string AUTODESK_INVENTOR_PRO = "Autodesk Inventor Professional";

        /// <summary>
        /// Automation id given to every UiaCase; the root scope of a recorded case carries it.
        /// </summary>
        public const string TESTCASE_AUTOMATIONID = "UIA_CASE";

        // Main window automation id
        public const string INVENTOR_AUTOMATIONID = "FWxMainFrameAccessible";

        // Prompter automation id
        public const string PROMPTER_AUTOMATIONID = "InvPrompt";

        // Group automation id

        public const string GROUP_AUTOMATOINID = "Group";

        // 用于指定case运行结果文件的扩展名.
        public const string TESTCASE_RESULTFILE_EXTENSION = ".uic_xml";
        // 用于指定case运行过程中截图文件的扩展名.
        public const string TESTCASE_IMAGEFILE_EXTENSION = ".png";
        // 截图的目标大小
        public const int TESTCASE_IMAGEWIDTH = 2048;
        /// <summary>
        /// Width and height are equal, so a screenshot target is square, 2048 by 2048.
        /// </summary>
        public const int TESTCASE_IMAGEHEIGHT = 2048;
        /// <summary>
        /// 回放时防止FindAll之类的操行需要匹配时间导致的性能问题, 在核心拼装回放过程中添加此类型的处理
        /// 在case回放操作序列前sleep 2微秒
        /// </summary>
        public const int UIA_ASYNC_WAITTIME = 2;
        /// <summary>
        /// Property Panel automation Id.
        /// </summary>
        public const string PROPERTYPANEL_AUTOMATIONID_PREFIX = "PropertyPanel_";
        /// <summary>
        /// The prefixes and suffixes here are matched against parts of automation ids, not whole
        /// ids.
        /// </summary>
        public const string BREADCRUMB_AUTOMATONID_PREFIX = "BreadCrumb_";
        /// <summary>
        /// The two activator ids are exact values, not prefixes.
        /// </summary>
        public const string FEATURE_ACTIVATORID = "FeatureActivatorId";
        public const string SKETCH_ACTIVATORID = "SketchActivatorId";

        /// <summary>
        /// Command automation Id.
        /// </summary>
        public const string COMMAND_AUTOMATIONID_PREFIX_SHORTCUTKEY = "ShortcutKey_";
        /// <summary>
        /// Each command prefix marks where a recorded command came from, so playback can tell them
        /// apart by prefix alone.
        /// </summary>
        public const string COMMAND_AUTOMATIONID_PREFIX_NAVIGATIONBAR = "NavigationBar_";
        public const string COMMAND_AUTOMATIONID_PREFIX_API = "API_";
        /// <summary>
        /// Exact ids, compared whole rather than as prefixes.
        /// </summary>
        public const string COMMAND_AUTOMATIONID_VIEWCUBE_HOMECMD = "AppViewCubeHomeCmd";
        public const string COMMAND_AUTOMATIONID_VIEWCUBE_MENU_BUTTON = "BUTTON_MENU";

        /// <summary>
        /// Ribbon automation Id.
        /// </summary>
        public const string RIBBON_SPLITBUTTON_FLYOUTBUTTONEXECUTE = "_FlyoutButtonExecute";
        /// <summary>
        /// Ribbon split and menu buttons are told apart by these suffixes on their automation ids.
        /// </summary>
        public const string RIBBON_SPLITBUTTON_HISTORYBUTTONEXECUTE = "_HistoryButtonExecute";
        public const string RIBBON_APPFRAME_MENUCOMMANDBUTTON = "_MenuCommandButton";
        public const string RIBBON_APPFRAME_2NDMENUCOMMANDBUTTON = "_2NDMenuCommandButton";
        /// <summary>
        /// Id of the label inside a ribbon combo box.
        /// </summary>
        public const string RIBBON_COMBO_LABEL_AUTOMATIONID = "ID_Label_dummy";
        public const string RIBBON_INFOCENTER_AUTOMATIONID = "InfoCenter";
        public const string RIBBON_NAME = "Ribbon";
        public const string RIBBON_BAR_NAME = "RibbonBar";

        /// <summary>
        /// Scene View selection.
        /// </summary>
        public const string SCENEVIEW_SELECTION_PREFIX = "Scene View Selection";

        /// <summary>
        /// Mouse automation Id.
        /// </summary>
        public const string MOUSE_AUTOMATIONID = "SMxMouseAccessible";
        /// <summary>
        /// Mouse-down and mouse-up anchors use separate ids so a press and a release can be
        /// recorded as two elements.
        /// </summary>
        public const string UIAMOUSEEVENTANCHOR_MOUSEDOWN = "UiaMouseEventAnchor_MouseDown";
        public const string UIAMOUSEEVENTANCHOR_MOUSEUP = "UiaMouseEventAnchor_MouseUp";

        /// <summary>
        /// Keyboard automation Id.
        /// </summary>
        public const string KEYBOARD_AUTOMATIONID = "FWxKeyboardAccessible";

        /// <summary>
        /// Preset Settings Dialog.
        /// </summary>
        public const string PRESET_SETTINGSBUTTON_AUTOMATIONID = "PresetSettingsButton";
        /// <summary>
        /// The preset dialog is located by button automation id plus control class name, not by one
        /// value alone.
        /// </summary>
        public const string PRESET_CLASSNAME = "UIMPresetUserControl";

        /// <summary>
        /// Rendering Effects & Camera Panel
        /// </summary>
        public const string RVEC_DROPDOWNBUTTON_AUTOMATIONID = "DropDownButton";
        /// <summary>
        /// The rendering effects and camera panel is likewise located by class name plus child
        /// automation ids.
        /// </summary>
        public const string RVEC_CLASSNAME = "UIMRvecControl";
        public const string RVEC_LISTPARAMETERS_AUTOMATIONID = "ListParameters";

        /// <summary>
        /// HUD automation Id suffix
        /// </summary>
        public const string HUD_AUTOMATIONID_SUFFIX = "_HUD";
        /// <summary>
        /// Exact automation id of the MFC edit field inside a HUD dialog, unlike the suffix above.
        /// </summary>
        public const string HUD_MFC_FIELD_DIALOG_EDIT = "UCxMFCHUDFieldDialogValueAccessible";


        /// <summary>
        /// Browser automation Id suffix.
        /// </summary>
        public const string MODEL_BROWSER_ID_SUFFIX = "-model";

        /// <summary>
        /// Class name of context menu proxy window.
        /// </summary>
        public const string CONTEXTMENU_CLASSNAME = "ContextMenu";
        /// <summary>
        /// Class name of View Type  menu proxy window.
        /// </summary>
        public const string VIEWTYPEMENU_CLASSNAME = "ViewTypeMenu";

        /// <summary>
        /// Class name of Combobox control
        /// </summary>
        public const string COMBOBOX_CLASSNAME = "ComboBox";
        /// <summary>
        /// Both class names are needed; the second names the drop-down list of a combo box.
        /// </summary>
        public const string COMBOLBOX_CLASSNAME = "ComboLBox";

        /// <summary>
        /// Class name of Win32 Window
        /// </summary>
        public const string WINDOW_CLASSNAME = "Window";

        /// <summary>
        /// Class name of Win32 dialogs
        /// </summary>
        public const string DIALOG_CLASSNAME = "#32770";

        /// <summary>
        /// Class name of Win32 MDI client
        /// </summary>
        public const string MDICLIEMT_CLASSNAME = "MDIClient";
        // Class name prefix of Win32 Frame or View window
        public const string WNDFRAMEORVIEW_CLASSNAME_PREFIX = "AfxFrameOrView";
        // Class name suffix of QT window 
        public const string QT_WINDOW_CLASSNAME_SUFFIX = "QWindowIcon";
        // Class name of TaskDialog
        public const string TASKDIALOG_CLASSNAME = "TaskDialog";
        /// <summary>
        /// Full type name of an iLogic form window, matched as a class name.
        /// </summary>
        public const string DYNAMICFORM_CLASSNAME = "Autodesk.iLogic.UiBuilder.DynamicForm";
        // Class name of popup windows.
        public const string POPUP_CLASSNAME = "Popup";

        // WPF app
        public const string WPF_FRAMEWORKID = "WPF";
        // Win32 app
        public const string WIN32_FRAMEWORKID = "Win32";
        // WinForm app
        public const string WINFORM_FRAMEWORKID = "WinForm";
        // DirectUI app
        public const string DIRECTUI_FRAMEWORKID = "DirectUI";
        // Qt app
        public const string QT_FRAMEWORKID = "Qt";
        // AppHome app
        public const string APPHOME_FRAMEWORKID = "Chrome";


        // Document Tab
        public const string DOCUMENTTAB_AUTOMATIONID_PREFIX = "DocumentTab";

        // Browser entry
        public const string BROWSER_ENTRYCONTENT_AUTOMATIONID = "PART_TextBlock";
        /// <summary>
        /// Text searched for inside list-view row ids, paired with the row control class name
        /// below.
        /// </summary>
        public const string UIMLISTVIEWITEMCONTROL_ROW = "_row_";
        public const string UIMLISTVIEWITEMCONTROL_CLASSNAME = "UIMListViewItemControl";
        // Prefix of browser entry automation id
        public const string BROWSERENTRY_AUTOMATIONID_PREFIX = "BrowserEntry_";

        // Frame window drag drop.
        public const string FRAME_DRAGDROP_AUTOMATIONID = "FrameWndDragDropAccessible";

        // Others
        public const string ACTIVATE_DOC_TOB_BAR_OP = "ActivateDocTabBar";
        /// <summary>
        /// Prefix; the rest of the id follows the trailing underscore.
        /// </summary>
        public const string CCE_CCEditor_AUTOMATIONID = "CCEViewAccessible_";

        /// <summary>
        /// Progress bar and mini toolbar ids share the main frame's naming style.
        /// </summary>
        public const string PROGRESS_AUTOMATIONID = "FWxProgressAccessible";
        public const string MINITOOLBAR_AUTOMATIONID = "FWxMiniToolbarAccessible";


        /// <summary>
        /// Browse Pane Cotroller automation Id.
        /// </summary>
        public const string INVDOCKPANE = "InvDockPane";

        /// <summary>
        /// Browse Pane Search Bar automation Id.
        /// </summary>
        public const string SEARCHBAR = "SearchBar";
        /// <summary>
        /// Appended to a dock pane id to reach its search box edit control.
        /// </summary>
        public const string SEARCHBAR_EDIT_EXT = ".SearchBar.Edit";


        /// <summary>
        /// Appended to a dock pane id to reach its drag-and-drop element.
        /// </summary>
        public const string INVDOCK_DRAG_DROP_EXT = ".DragDrop";
        /// <summary>
        /// App Preset Visual Setting automation Id.
        /// </summary>
        public const string APP_PRESET_VISUAL_SETTING_AUTOMATIONID = "AppPresetVisualSettingCmd";

        // WinForm Prefix

        /// <summary>
        /// automation id prefix of COntrolAutomationPeer/ControlAutomationPeer/UserControlAutomationPeer
        /// </summary>
        public const string WINFORM_DALLANO_PREFIX = "DallaNo";
        /// <summary>
        ///  automation id prefix of ControlAutomationPeer/SplitContainerAutomationPeer
        /// </summary>
        public const string WINFORM_WINFORMUIASUPPORT_PREFIX = "WinFormUiaSupport";
        /// <summary>
        ///  class name prefix of ControlAutomationPeer/FormAutomationPeer
        /// </summary>
        public const string WINFORM_CLASSNAME_PREFIX = "WindowsForms10";
        /// <summary>
        ///  class name prefix of TextBoxAutomationPeer
        /// </summary>
        public const string WINFORM_EDITBOX_CLASSNAME_PREFIX = "WindowsForms10.EDIT";
        /// <summary>
        /// automation id prefix of UserControl which from a dll file named "Connectivity.Library.Client.ContentCenter.[something].dll"
        /// </summary>
        public const string WINFORM_CCCLIB_PREFIX = "Connectivity.Library.Client.ContentCenter";
        /// <summary>
        /// class name prefix of windows form dialog form the "AssemblyBonusTools.*.dll" file
        /// </summary>
        public const string WINFORM_ASSEMBLYBONUSTOOLS_CLASSNAME_PREFIX = "AssemblyBonusTools";
        /// <summary>
        /// MarkingMenuWindow ClassName in 2020
        /// </summary>
        public const string COMMAND_MARKINMENU_SUFFIX = "MarkingMenu";
        /// <summary>
        /// TaskDialog ClassName in 2020
        /// </summary>
        public const string COMMAND_TASKDIALOG_SUFFIX = "TaskDialog";
        /// <summary>
        /// ilogic
        /// </summary>
        public const string ILOGIC = "ilogic";
        /// <summary>
        /// iLogic.CodeEditor
        /// </summary>
        public const string ILOGIC_CODEEDITOR = "iLogic.CodeEditor";
        /// <summary>
        /// ilogic.treeeditor
        /// </summary>
        public const string ILOGIC_PANE_INTERNAL_NAME = "ilogic.treeeditor";
        /// <summary>
        /// WindowsForms10.FormMouseAccesible.app.0
        /// </summary>
        public const string WINFORM_MOUSEACCESSIBLE = "FormMouseAccesible";
        /// <summary>
        /// Compared with a localized control type, not with an automation id.
        /// </summary>
        public const string WINFORM_TREEITEMCONRYOL = "tree item";
        /// <summary>
        /// SolidOrSurface Toggle Button
        /// Assembly-mode's button
        /// </summary>
        public const string SOLIDORSURFACEMODE_TOGGLEBUTTON_ID = "SolidOrSurface";
        /// <summary>
        /// "Add-In Manager" dialog's name
        /// </summary>
        public const string ADDIN_MANAGER_DIALOG_TITLE = "Add-In Manager";
        /// <summary>
        /// The sign-in id and the localized dialog type are plain text used in matching.
        /// </summary>
        public const string SIGNIN_AUTOMATIONID = "SignIn";
        public const string DIALOG_LOCALIZED_CONTROL_TYPE = "dialog";

        /// <summary>
        /// Full window title, so any change in its wording breaks the match.
        /// </summary>
        public const string INVENTOR_COMMAND_WINDOW_TITLE = "Inventor Command Window - type '?' for help";

        /// <summary>
        /// WebBrowserControl ClassName in 2020
        /// </summary> 
        public const string WEBBROWSERCONTROL_CLASSNAME = "InvWebBrowserUserControl";

        /// <summary>
        /// left/right mouse click padding size
        /// </summary>
        public const int MOUSECLICK_PADDINGSIZE = 5;

        // AppHomeItem automation Id.
        public const string APPHOME_ITEM_AUTOMATONID = "AppHomeItem";
        /// <summary>
        /// List and grid views of the home items have separate ids.
        /// </summary>
        public const string APPHOME_LIST_ITEM_AUTOMATONID = "AppHomeItemList";
        /// <summary>
        /// Compared with element ids, so their spelling must match exactly.
        /// </summary>
        public const string APPHOME_GRID_ITEM_AUTOMATONID = "AppHomeItemGrid";

        // AppHomeItem Column Header
        public const string APPHOME_LOCATION_COLUMN = "Location";


        /// <summary>
        /// Name of the desktop root element as it appears in a path.
        /// </summary>
        public const string DESKTOP_NAME = @"Desktop 1";
        /// <summary>
        /// Process names without extension, used to spot windows owned by helper processes.
        /// </summary>
        public const string DESIGN_ASSISTANT_PROCESS = @"DtDv";
        public const string TASK_SCHEDULER_PROCESS = @"TaskScheduler";
        public const string STYLE_MANAGER_PROCESS = @"StyleLibraryManager";
        public const string IPROPERTIES_PROCESS = @"DTCPexe";
    };
}
