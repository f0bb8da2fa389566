/*
 * Declares the callback contract through which ribbon code queries and notifies its host, plus a
 * command-context enum and two parameterless delegates. Many results cross the boundary through
 * out and ref parameters rather than return values. Several come back as raw IntPtr handles
 * instead of managed objects. The calls cover command state, combo and check-list updates, file
 * and document previews, product information, help, undo and redo, and RecordCIP_ event recording.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public interface IRibbonMessages
    {
        int GetCommandId(string strInternalCmdName);
        /// <summary>
        /// strShortcut is ref, so callers must pass an assigned string; an implementation may read
        /// it and replace it.
        /// </summary>
        void GetShortcut(string strInternalCmdName, ref string strShortcut, bool bLookupAccel);
        /// <summary>
        /// Unlike out, ref does not force the implementation to assign txnName, so after a call it
        /// may still hold the value the caller passed in.
        /// </summary>
        bool GetRedoTarget(ref string txnName);
        bool GetUndoTarget(ref string txnName);
        bool IsAssemblyAvailable();
        bool IsDrawingAvailable();
        int GetApplicationType();
        bool HavePrimaryAddin();
        void GetMainFrameSize(ref System.Windows.Size size);
        void SetRibbonDockState(int state);
        bool OpenFile(String strFileName);
        bool OpenDocument(String strDocName);
        bool IsCommandEnabled(String strInternalName);
        /// <summary>
        /// This overload adds three out values, which any implementation must assign on every
        /// return path, including when it returns false.
        /// </summary>
        bool IsCommandEnabled(String strInternalName, out bool bIsActive, out int isVisible, out String label);
        bool IsDropDownCommandActive(String strInternalName);
        bool GetShowGetStartedTab();
        void NotifyRibbonComboToUpdate();
        bool RibbonComboNeedsUpdate(String strInternalName);
        /// <summary>
        /// Each combo update method returns a bool and also reports through an out parameter
        /// whether an update is needed. Here VisibleItems, ItemColors, Items and IsRealLayerArray
        /// are separate out arrays next to nItemsCount.
        /// </summary>
        bool UpdateRibbonLayerComboUI(String strInternalName, out bool bNeedsUpdate, out int nItemsCount, out bool[] VisibleItems, out System.Windows.Media.Color[] ItemColors, out String[] Items, out bool[] IsRealLayerArray, out int nSelectedItem);
        bool UpdateRibbonColorComboUI(String strInternalName, out bool bUpdated, out String[] Items, out String[] ItemTextures, out int nSelectedItem, out String strTooltip);
        bool UpdateRibbonComboUI(String strInternalName, out bool bNeedsUpdate, out int nItemsCount, out String[] Items, out IntPtr ComboImage, out int nSelectedItem, out String strTooltip);
        /// <summary>
        /// nLastTransfered is ref, not out, so the caller's current value goes in and the
        /// implementation may change it.
        /// </summary>
        bool UpdateRibbonLineComboUI(String strInternalName, out bool bNeedsUpdate, ref int nLastTransfered, out String[] Items, out IntPtr[] ItemImages, out int nSelectedItem);
        void OnRibbonComboSelection(String strInternalName, string[] Items, int nCount, int nSelectedItem);
        void OnRibbonStyleComboSelection(String strInternalName, string[] Items, int nCount, int nSelectedItem, bool bLayerCombo);
        void OnRibbonSketchLineComboSelection(String strInternalName, int nSelectedItem);
        void LayerComboVisiblityChanged(string strLayer);
        void OnCloseLayerComboList();
        void OnOpenRibbonComboList(String strInternalName);

        /// <summary>
        /// Unlike most On... notifications, this one hands back the check list's names, ids and
        /// selected index through out parameters.
        /// </summary>
        void OnOpenRibbonMenuItemCheckList(String strInternalName, out String[] itemNames, out String[] itemIds, out int nSelectedItem);
        void OnRibbonComboLostKeyboardFocus(String strUID, String strItemText, out int nSelectedItem);
        void OnRibbonMenuItemCheckListSelectionChanged(string checkListId, string selectedItemName, string selectedItemId);
        void OnInitializeSketchCombos();
        bool OnProgressiveToolTipOpened(String strCmdName);
        void MRUFiles(out String[] strMRUCmds, out String[] strPinedFiles);
        void DockableWindows(out String[] strClientId, out String[] strInternalName, out String[] strDisplayName, out String[] strToolTip);
        void SetPinedMRUFiles(String[] strPinedFiles);
        void OpenWindows(out String[] strOpenWindows, out bool[] newDocuments);
        void GetProductNameWithEdition(out string productNameWithEdition);
        /// <summary>
        /// All ten out strings must be assigned by an implementation before it returns.
        /// </summary>
        void GetProductProfile(out string productHKCUPath, out string productHKLMPath, out string productNameVersion, out string productMsiGUID, out string productPath, out string locale, out string serialNumber, out string userDataFilePath, out string InstallDate, out string productLine);
        void GetProductProfileForSearch(out string productName, out string productVersion, out string languageId);
        void GetProductReleaseYear(out string productReleaseYear);
        void LaunchSubAware(short resReqId, string CourseId, string ModuleId);
        void GetWrappedCommandName(String wrapperCmdName, ref String wrappedCmdName);
        bool IsDebugTypeEnabled(int debugType);
        void RibbonSizeChanged(int pos, System.Windows.Size previousSize, System.Windows.Size newSize);
        void AppearanceChanged(int appearance);
        void RequestDockRibbon(int pos);

        /// <summary>
        /// Both preview calls take the requested width and height first and return an IntPtr;
        /// ReleaseFilePreview takes an IntPtr as its only argument.
        /// </summary>
        IntPtr GetFilePreview(int cx, int cy, String strFileName);
        IntPtr GetDocPreview(int cx, int cy, String strDocName);
        void ReleaseFilePreview(IntPtr hPreview);

        bool DoesWindowsExplorerShowExtension();
        bool AllowCommandPropertyDialog();
        bool CommandDiagnostics(String internalCmd);
        void GetInventorVersion(ref String strInvVersion);
        /// <summary>
        /// ItemImages is a single IntPtr here, while VisibleNames, IDs and Index are arrays.
        /// </summary>
        void AvailableiFeatures(out String[] VisibleNames, out String[] IDs, out IntPtr ItemImages, out int[] Index);

        bool LoadCommandItem(String internalName);
        IntPtr GetCommandIcon(String internalName, bool bLarge);
        void DefaultFontSettings(out String strFontName, out int nFontSize);
        bool GetConstructionEnvironmentEnabledFlag();
        void ShowHelpByIndex(String strHelpIndex);
        void NotifyAddInHelp(String cmdInternalName);
        bool IsCommandBuildIn(String cmdInternalName);
        bool IsProduction();
        bool IsAddInCmdHelpInMain(String cmdInternalName);
        void ReloadIBLEnvironments();

        /// <summary>
        /// The RecordCIP_ methods return nothing and take only the details of one UI event, such as
        /// a tab, panel, command name, item index or setting value.
        /// </summary>
        void RecordCIP_ActivateRibbonTab(string tabTitle);
        void RecordCIP_AppMenuCommandClick(int itemIndex, string commandName);
        void RecordCIP_RibbonButtonClick(string tabName, string panelName, string internalCmd);
        void RecordCIP_SecondLevelToolTipAccess(string internalCmd);
        void RecordCIP_HelpAccess(string internalCmd);
        void RecordCIP_RibbonAppearance(int ribbonAppearance);
        void RecordCIP_RibbonOrientation(int position);
        void RecordCIP_TogglePanelVisibility(string panelName, bool hidePanel);
        void RecordCIP_AddButtonToQAT(string internalName, string panelName, string tabName);
        void RecordCIP_QATButtonClick(int itemIndex, string internalName);
        void RecordCIP_SearchCmdExecute(string internalCmd);
        void RecordCIP_SearchHyperLinkClicked(string title);
        void RecordCIP_SearchText(String searchString);
        bool ShouldDisplayAddInItem(string strInternalName);
        /// <summary>
        /// Returns names, raw data pointers and data lengths as three separate out arrays; a
        /// pointer is only usable together with its length.
        /// </summary>
        void GetOEMRibbons(out String[] oemRibbonNames, out IntPtr[] oemRibbonXamlDataPtrs, out int[] oemRibbonXamlDataLengths);

        void CustomizationSetDirty(IntPtr hWndParent, bool bIsDirty);
        void SetDebugToolTips(bool enabled);
        void NavigateToSearchPage(string contentGroup, string query);

        void OnUndoCommandByID(int ID);
        void OnRedoCommandByID(int ID);

        void OnMarkUpdateUndoStack();
        void OnMarkUpdateRedoStack();
    }

    /// <summary>
    /// Values start at 1, so default(RibbonCommandContext), which is 0, matches no named member.
    /// </summary>
    internal enum RibbonCommandContext
    {
        Ribbon = 1,
        AppFileBrowser = 2,
        QAT = 3,
        Toolbar = 4,
        DocumentMenu = 5,
        ShortCutKey = 6,
        InfoCenter = 7,
        QATCustomizeMenu = 8
    };

    /// <summary>
    /// Both delegates take no arguments and return void, so handlers learn only that the event
    /// happened.
    /// </summary>
    public delegate void delegate_SysIconColorChanged();
    public delegate void delegate_RibbonInitialized();
}
