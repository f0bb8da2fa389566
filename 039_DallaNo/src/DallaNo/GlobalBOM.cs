/*
 * Hosts bill-of-materials views as DevExpress TreeLists, one per tab, inside a resizable form that
 * a host program drives through public methods returning 1 (launch, terminate, column add, insert
 * and remove). The host is reached back through the IGlobalBOMMessage handler given to the
 * constructor, which supplies resource strings and the registry key, so the constructor must
 * receive it before any string is loaded. Column building runs as beginAddingColumns, then
 * addColumn once per column against currentBOMView, which hands out consecutive VisibleIndex
 * values. The private visible-column helpers keep m_visibleColumnList in display order and then
 * rewrite every column's VisibleIndex from its list position.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using Microsoft.Win32;

using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.Utils;
using DevExpress.Utils.Localization;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraBars.Localization;

namespace DallaNo
{
    public partial class GlobalBOM : GBResizableForm
    {
        Queue nodesForExpand = new Queue();
        /// <summary>
        /// Visible columns in display order; once updateVisibleColumnIndices runs, a column's
        /// position in this list is its VisibleIndex. It is rebuilt by initializeVisibleColumnList
        /// and edited by insertColumn and the add/remove helpers.
        /// </summary>
        ArrayList m_visibleColumnList = new ArrayList();
        /// <summary>
        /// removeColumn appends each column it takes out of a view, so the column object is still
        /// held here after it has left the view's collection.
        /// </summary>
        ArrayList m_removedVisibleColumnList = new ArrayList();
        /// <summary>
        /// addColumn appends every column it creates or updates, including columns that already
        /// existed, so the same column can appear more than once across calls.
        /// </summary>
        ArrayList m_recentlyAddedCustomPropertyColumns = new ArrayList();
        Dictionary<string, string[]> m_dropdownItems = new Dictionary<string, string[]>();
        /// <summary>
        /// Three slots, matching the three entries of m_layoutsChanged.
        /// </summary>
        SortState[][] m_sortStates = new SortState[3][];
        /// <summary>
        /// Per-view flag marking a layout that needs saving, indexed by tab position. The
        /// constructor clears all three, and the bestFitAllColumns setter sets them, so there must
        /// be no more than three tabs.
        /// </summary>
        bool[] m_layoutsChanged = new bool[3];
        TreeListNode currentNode;
        TreeListNode currentParentNode;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Next VisibleIndex that addColumn hands to a default-view column. The constructor and
        /// beginAddingColumns reset it to 0, and insertColumn also advances it for each visible
        /// insert.
        /// </summary>
        int columnIndex = 0;
        /// <summary>
        /// While this is false, debugVisibleColumnList returns at once.
        /// </summary>
        bool m_bShowVisibleColumnDebugOutput = false;
        bool m_bShowVisibleColumnTracing = false;

        int ItemTypeStart = 31;
        int ItemTypeGrayscaleStart = 61;
        int SchemeTypeStart = 18;
        int initialBOMScheme = 0;
        int medThumbnailHeight = 80;
        int maxThumbnailHeight = 160;
        /// <summary>
        /// Stored best-fit choice; the public bestFitAllColumns getter also checks
        /// m_bSuspendBestFit.
        /// </summary>
        bool m_bBestFitAllColumns = true;
        Dictionary<string, DevExpress.XtraBars.BarItem> m_dictNameToContextMenuItem = new Dictionary<string, DevExpress.XtraBars.BarItem>();
        List<CustomContextMenuItemInfo> m_customContextMenuItems = new List<CustomContextMenuItemInfo>();

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox qtyMethodImageComboBox;
        public DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox bomStructureImageComboBox;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox bomLockImageComboBox;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox bomMaterialComboBox;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox bomAppearanceComboBox;
        public DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit bomThumbnailEditor;
        public DevExpress.XtraEditors.Repository.RepositoryItemDateEdit bomDateEditor;
        public DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit bomCalcEditor;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit bomFormulaEditor;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit bomHyperlinkEditor;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox bomYesNoEditor;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox bomDesignStateEditor;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox bomRevitCategoryEditor;
        public DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit bomUnitPopupContainerEdit;
        private DevExpress.XtraEditors.PopupContainerControl bomUnitPopupContainerControl;
        private System.Windows.Forms.TreeView bomUnitPopupTree;
        public DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit bomParamPopupContainerEdit;
        private DevExpress.XtraEditors.PopupContainerControl bomParamPopupContainerControl;
        private DevExpress.XtraTreeList.TreeList bomParamPopupTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn paramName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn paramVal;
        /// <summary>
        /// View index that addColumn passes to GetView. It is -1 after construction and is not
        /// changed by the column methods here.
        /// </summary>
        private int currentBOMView;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem exportBOMData;
        private DevExpress.XtraBars.BarButtonItem insertBOMInNotebook;
        private DevExpress.XtraBars.Bar BOMToolbar;
        private DevExpress.XtraBars.Bar BOMFormulabar;
        private DevExpress.XtraBars.BarButtonItem FormulaBuilder;
        private DevExpress.XtraBars.BarEditItem FormulabarEditbox;
        private DevExpress.XtraBars.BarButtonItem chooseColumnsButton;
        private DevExpress.XtraBars.BarButtonItem createIPropButton;
        private DevExpress.XtraBars.BarButtonItem sortButton;
        private DevExpress.XtraBars.BarButtonItem renumberButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.XtraBars.BarButtonItem showModelDataButton;
        private DevExpress.XtraBars.BarButtonItem clearModelDataButton;
        private DevExpress.XtraBars.BarButtonItem rowMergeButton;
        private DevExpress.XtraBars.BarButtonItem updateMassPropertiesButton;
        private DevExpress.XtraBars.BarButtonItem createVirtualComponentButton;
        private DevExpress.XtraBars.BarButtonItem helpButton;
        private DevExpress.XtraBars.BarButtonItem hideRowsWith0QtyButton;
        private DevExpress.XtraBars.BarButtonItem automaticRenumberingButton;
        private System.Windows.Forms.ImageList bomStateImageList;
        private DevExpress.XtraBars.BarManager barManager;
        private System.Windows.Forms.TreeNode currentUnitNode;
        private DevExpress.Utils.ToolTipController bomToolTipController;
        private DevExpress.XtraTreeList.Nodes.TreeListNode currentParameterNode;
        public DevExpress.XtraBars.PopupMenu rowHeaderContextMenu;
        public DevExpress.XtraBars.PopupMenu gridCellContextMenu;
        public DevExpress.XtraBars.PopupMenu qtyEditContextMenu;
        public DevExpress.XtraBars.PopupMenu viewOptionsContextMenu;
        public DevExpress.XtraBars.PopupMenu itemCellContextMenu;
        public DevExpress.XtraBars.PopupMenu itemIconContextMenu;
        public DevExpress.XtraBars.BarButtonItem rhcmOpen;
        private DevExpress.XtraBars.BarButtonItem rhcmRenumber;
        private DevExpress.XtraBars.BarButtonItem rhcmExpandAllChildren;
        private DevExpress.XtraBars.BarButtonItem rhcmCollapseAllChildren;
        private DevExpress.XtraBars.BarButtonItem rhcmCopy;
        private DevExpress.XtraBars.BarButtonItem rhcmPaste;
        private DevExpress.XtraBars.BarButtonItem rhcmSelectAll;
        private DevExpress.XtraBars.BarButtonItem rhcmCapitalize;
        public DevExpress.XtraBars.BarButtonItem rhcmCreateOverrideProperty;
        public DevExpress.XtraBars.BarButtonItem rhcmDeleteOverrideProperty;
        public DevExpress.XtraBars.BarButtonItem rhcmDeleteOverrides;
        public DevExpress.XtraBars.BarButtonItem rhcmCreateOverrides;
        private DevExpress.XtraBars.BarButtonItem rhcmFind;
        private DevExpress.XtraBars.BarButtonItem rhcmReplace;
        private DevExpress.XtraBars.BarButtonItem qecmCalculateQuantity;
        private DevExpress.XtraBars.BarButtonItem qecmStaticQuantity;
        private DevExpress.XtraBars.BarSubItem viewOptions;
        private DevExpress.XtraBars.BarButtonItem enableBOMView;
        private DevExpress.XtraBars.BarButtonItem disableBOMView;
        private DevExpress.XtraBars.BarButtonItem viewProperties;
        private DevExpress.XtraBars.BarButtonItem iccmRenumber;
        private DevExpress.XtraBars.BarButtonItem iccmLock;
        private AddCustomIPropColumns customIPropColumnDialog;
        private System.Windows.Forms.Button doneButton;
        private System.Windows.Forms.Button bomHelpButton;
        private System.Windows.Forms.Button bomUnitPopupOK;
        private System.Windows.Forms.Button bomUnitPopupCancel;
        private System.Windows.Forms.Button bomParamPopupOK;
        private System.Windows.Forms.Button bomParamPopupCancel;
        /// <summary>
        /// Initialized by the constructor: no override in progress, no custom column field name,
        /// both custom node-cell flags on, and not updating the view.
        /// </summary>
        private bool bInAddOverride;
        private string customIPropColFieldName;
        private bool bGetCustomNodeCellStyle;
        private bool bGetCustomNodeCellEdit;
        private bool bInUpdateView;
        private DevExpress.XtraBars.BarEditItem factoryMemberComboBox;
        private IGlobalBOMMessage messageHandler;
        private DevExpress.Utils.Localization.XtraLocalizer<DevExpress.XtraTreeList.Localization.TreeListStringId> defaultLocalizer;
        private DevExpress.Utils.Localization.XtraLocalizer<DevExpress.XtraBars.Localization.BarString> defaultBarLocalizer;
        private DevExpress.Utils.Localization.XtraLocalizer<DevExpress.XtraEditors.Controls.StringId> defaultEditorLocalizer;
        private System.Windows.Forms.Button ExportLayouts;
        private System.Windows.Forms.Button ImportLayouts;
        /// <summary>
        /// Set by launchGlobalBOM, true only when the host passed modal == 1.
        /// </summary>
        private bool m_bModal;
        /// <summary>
        /// Maps a style name such as "bomLocked" to its AppearanceObject. It is built by
        /// InitializeNodeAppearanceObjects and indexed by the same literal names in
        /// SetNodeAppearanceObjectsFont. A name not added there yields null, and the
        /// cast-and-assign would then throw.
        /// </summary>
        private System.Collections.Hashtable nodeAppearanceObjects;
        /// <summary>
        /// When true, this forces the bestFitAllColumns getter to false whatever
        /// m_bBestFitAllColumns holds.
        /// </summary>
        private bool m_bSuspendBestFit;
        private bool m_bSuspendTabMarking;
        private bool m_bIsRefreshingBOM;
        /// <summary>
        /// Look-and-feel style that was in effect before the constructor switched the default to
        /// flat.
        /// </summary>
        private DevExpress.LookAndFeel.LookAndFeelStyle m_LastLookStyle;
        private System.Windows.Forms.ImageList bomImageList;
        private System.Windows.Forms.ImageList _UnscaledBomImageList;

        /// <summary>
        /// returns the message handler so that derived classes have access to it
        /// </summary>
        public IGlobalBOMMessage bomMessageHandler
        {
            get { return messageHandler; }

        }
        /// <summary>
        /// Returns null when the form was built without a handler; otherwise the host supplies the
        /// registry key string.
        /// </summary>
        protected override string GetRegPath()
        {
            if (messageHandler == null)
            {
                return null;
            }
            else
            {
                return messageHandler.GetRegistrySystemPreferencesKeyString();
            }
        }

        public DevExpress.XtraBars.BarButtonItem bomIccmLock
        {
            get { return iccmLock; }
        }

        public DevExpress.XtraBars.BarButtonItem bomQecmCalculateQuantity
        {
            get { return qecmCalculateQuantity; }
        }

        public DevExpress.XtraBars.BarButtonItem bomQecmStaticQuantity
        {
            get { return qecmStaticQuantity; }
        }

        public bool InUpdateView
        {
            get { return bInUpdateView; }
        }

        public bool InGetCustomNodeCellEdit
        {
            get { return bGetCustomNodeCellEdit; }
        }

        /// <summary>
        /// Backs the overridden bounds with m_Form1Bounds in both directions.
        /// </summary>
        protected override Rectangle GBBounds
        {
            // save bounds;
            get
            {
                return m_Form1Bounds;
            }
            set
            {
                m_Form1Bounds = value;
            }
        }

        /// <summary>
        /// Backs the overridden window state with m_Form1WndState.
        /// </summary>
        protected override FormWindowState GBWindowState
        {
            // save bounds;
            get
            {
                return m_Form1WndState;
            }
            set
            {
                m_Form1WndState = value;
            }
        }

        public bool bomIsModal
        {
            get { return m_bModal; }
        }
        
        /// <summary>
        /// used to turn the sizing of columns to fit on and off. This is primarily designed to be used by the add/remove columns dialog
        /// so that it can suppress resizing each time a column is added/removed and instead toggle the default/non-default row height
        /// and resize at the end
        /// </summary>
        public bool bestFitAllColumns
        {
            // True only when best fit is enabled and not suspended. For example, enabled with
            // m_bSuspendBestFit set reads as false.
            get { return m_bBestFitAllColumns && !m_bSuspendBestFit; }
            set
            {
                // Setting the current value again returns early, so no best-fit pass runs and no
                // layout is marked as changed.
                if (m_bBestFitAllColumns == value)
                    return;
                    
                m_bBestFitAllColumns = value;
                if (m_bBestFitAllColumns)
                {
                    // Turning best fit on resizes only the selected tab's view.
                    TreeList view = GetView(tabControl1.SelectedIndex);
                    view.BestFitColumns(false);
                }
                else
                {
                    // if we aren't resizing all of the columns, then unresize any that aren't currently selected
                    int tabCount = tabControl1.Controls.Count;
                    // Turning best fit off calls BestFitColumns on every view except the selected
                    // one. It marks every view's layout as changed, the selected one included.
                    // Because i runs over the tab count, more than three tabs would index past
                    // m_layoutsChanged.
                    for(int i = 0; i < tabCount; i++)
                    {
                        if(i != tabControl1.SelectedIndex)
                        {
                            TreeList view = GetView(i);
                            view.BestFitColumns(false);
                        }

                        // in any case, we want to keep track of the fact that each view needs a layout save
                        // and save the state of the new view into a data element.
                        m_layoutsChanged[i] = true;
                    }
                }
            }
        }

        public Hashtable bomNodeAppearanceObjects
        {
            get { return nodeAppearanceObjects; }
        }
        public void CloseAllMenus()
        {
            // Closes any popup menus the bar manager has open.
            barManager.CloseMenus();
        }
        public string LoadStringFromResource(uint resIndex)
        {
            // Delegates straight to the host handler, so a handler must have been supplied.
            return messageHandler.LoadResourceString(resIndex);
        }
        public GlobalBOM(IGlobalBOMMessage messageHandler, double uiScaleFactoryX, double uiScaleFactoryY)
        {
			// Trace.Listeners is a static, process-wide collection, so each constructed form adds
			// one more listener that writes to the console.
			System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener( Console.Out ));;
			System.Diagnostics.Debug.AutoFlush = true;			

			this.messageHandler = messageHandler;
			// The scale factors are recorded before InitializeComponent and _LayoutButtons run.
			_SetUIScaleFactor(uiScaleFactoryX, uiScaleFactoryY);
            InitializeComponent();
            _LayoutButtons();

            // The appearance table is created after the designer components exist and before any
            // font is applied to it.
            InitializeNodeAppearanceObjects();
            // this is data that will be populated as a result of the 
            // calls to AddColumn. We need to zero this because we don't
            // want our visibleindex values to persist if the user closes and
            // reopens the dialog
            columnIndex = 0;

            // No view is current yet; the column-adding calls read this value.
            this.currentBOMView = -1;
            // The dialog gets a delegate back to LoadStringFromResource plus the handler, so it
            // resolves strings through the same host. It is added to components alongside the
            // designer-created components.
            customIPropColumnDialog = new AddCustomIPropColumns(
                new LoadStringFromResourceMethod(LoadStringFromResource), messageHandler);
            // Because this object is itself a Form, FindForm returns it, so the dialog takes this
            // form's icon.
            Form mainForm = this.FindForm();
            if (mainForm != null)
            {
                this.customIPropColumnDialog.Icon = mainForm.Icon;
            }
            this.components.Add(customIPropColumnDialog);

            // Five structure choices with values 0 to 4, captions from resource strings 6 to 10,
            // and image indexes 5, 9, 8, 6 and 7 in that order.
            this.bomStructureImageComboBox.Items.AddRange(new object[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(LoadStringFromResource(6), 0, 5),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(LoadStringFromResource(7), 1, 9),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(LoadStringFromResource(8), 2, 8),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(LoadStringFromResource(9), 3, 6),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(LoadStringFromResource(10), 4, 7)});

            // These combo boxes start empty; their items are not filled here.
            this.bomMaterialComboBox.Items.Clear();
            this.bomAppearanceComboBox.Items.Clear();

            this.repositoryItemImageComboBox1.Items.Clear();
            bInAddOverride = false;
            customIPropColFieldName = "";
            bGetCustomNodeCellStyle = true;
            bGetCustomNodeCellEdit = true;
            bInUpdateView = false;
            // Clears the changed flag of all three views.
            for (int i = 0; i < 3; i++)
                m_layoutsChanged[i] = false;
            // UserLookAndFeel.Default is application-wide. The current style is saved first, and
            // then every control using the default look-and-feel is switched to flat.
            UserLookAndFeel skinStyle = UserLookAndFeel.Default;
            m_LastLookStyle = skinStyle.Style;
            skinStyle.SetFlatStyle();
        }

        /// <summary>
        /// Ignores its argument and closes the form, returning 1 like the other host entry points.
        /// </summary>
        public int terminateGlobalBOM(string s)
        {
            this.Close();

            return 1;
        }

        // addition routines that facilitate creating appearance objects to be used for newly defined node styles.
        private void AddNodeAppearanceObject(string name, bool bBack, bool bFore, Color backColor, Color foreColor)
        {
            AppearanceObject app = new AppearanceObject(name);
            app.Options.UseBackColor = bBack;
            app.Options.UseForeColor = bFore;
            app.Options.UseFont = true;
            app.Options.UseTextOptions = true;
            app.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Default;
            app.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;

            if (bBack)
            {
                app.BackColor = backColor;
            }
            if (bFore)
            {
                app.ForeColor = foreColor;
            }

            this.nodeAppearanceObjects.Add(name, app);
        }

        // -------------------------------------------------------------------------
        // I would not anticipate that this function would need to be changed very often, since it only
        // affects the look of the tree and does not interact in any way with the data stored in it
        // -------------------------------------------------------------------------
        private void InitializeNodeAppearanceObjects()
        {
            // A fresh table is created on each call, so calling this again drops any fonts already
            // assigned.
            this.nodeAppearanceObjects = new System.Collections.Hashtable();
            AddNodeAppearanceObject("bomNormal", false, false, SystemColors.Window, SystemColors.WindowText);
            AddNodeAppearanceObject("bomThumbnail", true, false, SystemColors.Window, SystemColors.WindowText);
            AddNodeAppearanceObject("bomZeroQty", true, true, System.Drawing.Color.FromArgb(245, 245, 245), SystemColors.GrayText);
            AddNodeAppearanceObject("bomWarning", true, true, System.Drawing.Color.Yellow, System.Drawing.Color.Black);
            AddNodeAppearanceObject("bomUnitError", true, true, System.Drawing.Color.Red, System.Drawing.Color.Black);
            AddNodeAppearanceObject("bomUnitErrorReadOnly", true, true, System.Drawing.Color.Red, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomReadOnly", false, true, SystemColors.Window, SystemColors.GrayText);
            AddNodeAppearanceObject("bomStatic", false, true, SystemColors.Window, System.Drawing.Color.Blue);
            AddNodeAppearanceObject("bomVaries", true, true, System.Drawing.Color.Yellow, System.Drawing.Color.Black);
            AddNodeAppearanceObject("bomStaticReadOnly", false, true, SystemColors.Window, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomVariesReadOnly", true, true, System.Drawing.Color.Yellow, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomLocked", false, true, SystemColors.Window, System.Drawing.Color.FromArgb(15898954));
            AddNodeAppearanceObject("bomLockedDuplicate", true, true, System.Drawing.Color.Yellow, System.Drawing.Color.FromArgb(15898954));
            AddNodeAppearanceObject("bomDisabled", true, true, System.Drawing.Color.LightGray, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomMemberError", true, true, System.Drawing.Color.Red, System.Drawing.Color.Black);
            AddNodeAppearanceObject("bomMemberErrorReadOnly", true, true, System.Drawing.Color.Red, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomUnitTypeError", true, true, System.Drawing.Color.Red, System.Drawing.Color.Black);
            AddNodeAppearanceObject("bomUnitTypeErrorReadOnly", true, true, System.Drawing.Color.Red, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("massPropsUnavailableReadOnly", false, true, SystemColors.Window, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomPropertiesOverride", false, true, SystemColors.Window, System.Drawing.Color.Blue);
            AddNodeAppearanceObject("bomPropertiesOverrideReadOnly", false, true, SystemColors.Window, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomPropertiesOverrideVariesReadOnly", true, true, System.Drawing.Color.Yellow, System.Drawing.SystemColors.GrayText);
            AddNodeAppearanceObject("bomOverriden", false, true, SystemColors.Window, System.Drawing.Color.Blue);
            AddNodeAppearanceObject("bomOverridenDuplicate", true, true, System.Drawing.Color.Yellow, System.Drawing.Color.Blue);
            AddNodeAppearanceObject("bomOverridenLocked", false, true, SystemColors.Window, System.Drawing.Color.Blue);
            AddNodeAppearanceObject("bomOverridenLockedDuplicate", true, true, System.Drawing.Color.Yellow, System.Drawing.Color.Blue);
        }

        private void SetNodeAppearanceObjectsFont(string sFontName, float fontSize)
        {
            // Three Font objects are shared by many styles. For example, "bomStatic" and
            // "bomVaries" both get the same bold font, and the locked styles get bold italic
            // underline. "bomThumbnail" is the only added style that is not given a font here.
            System.Drawing.Font fontRegular = new System.Drawing.Font(sFontName, fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            System.Drawing.Font fontBold = new System.Drawing.Font(sFontName, fontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            System.Drawing.Font fontBoldItalicUnderline = new System.Drawing.Font(sFontName, fontSize, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);

            ((AppearanceObject)this.nodeAppearanceObjects["bomNormal"]).Font = fontRegular;
            ((AppearanceObject)this.nodeAppearanceObjects["bomZeroQty"]).Font = fontRegular;
            ((AppearanceObject)this.nodeAppearanceObjects["bomWarning"]).Font = fontRegular;
            ((AppearanceObject)this.nodeAppearanceObjects["bomUnitError"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomUnitErrorReadOnly"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomReadOnly"]).Font = fontRegular;
            ((AppearanceObject)this.nodeAppearanceObjects["bomStatic"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomVaries"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomStaticReadOnly"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomVariesReadOnly"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomLocked"]).Font = fontBoldItalicUnderline;
            ((AppearanceObject)this.nodeAppearanceObjects["bomLockedDuplicate"]).Font = fontBoldItalicUnderline;
            ((AppearanceObject)this.nodeAppearanceObjects["bomDisabled"]).Font = fontRegular;
            ((AppearanceObject)this.nodeAppearanceObjects["bomMemberError"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomMemberErrorReadOnly"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomUnitTypeError"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomUnitTypeErrorReadOnly"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["massPropsUnavailableReadOnly"]).Font = fontRegular;
            ((AppearanceObject)this.nodeAppearanceObjects["bomPropertiesOverride"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomPropertiesOverrideReadOnly"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomPropertiesOverrideVariesReadOnly"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomOverriden"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomOverridenDuplicate"]).Font = fontBold;
            ((AppearanceObject)this.nodeAppearanceObjects["bomOverridenLocked"]).Font = fontBoldItalicUnderline;
            ((AppearanceObject)this.nodeAppearanceObjects["bomOverridenLockedDuplicate"]).Font = fontBoldItalicUnderline;
        }

        /// <summary>
        /// Appends ": " and the argument to the caption, then shows the form owned by the native
        /// window handle. With modal == 1, ShowDialog blocks until the form closes, so 1 is
        /// returned only after closing. Any other value shows the form modelessly and returns at
        /// once.
        /// </summary>
        public int launchGlobalBOM(string s, int modal, IntPtr owner)
        {
            this.Text = this.Text + ": " + s;
            
            m_bModal = (modal == 1);
            if (m_bModal)
            {
                this.ShowDialog(new WindowWrapper(owner));
            }
            else
            {
                this.Show(new WindowWrapper(owner));
            }
            return 1;
        }

        /// <summary>
        /// Forwards the property to the custom-column dialog.
        /// </summary>
        public int addCustomIProp(string name, int propID, int propType)
        {
            this.customIPropColumnDialog.AddCustomIProp(name, propID, propType);

            return 1;
        }

        /// <summary>
        /// Restarts VisibleIndex numbering for the next run of addColumn calls.
        /// </summary>
        public int beginAddingColumns(string s)
        {
            this.columnIndex = 0;
            return 1;
        }

        /// <summary>
        /// Closes a run of addColumn calls and has no effect on the form's state.
        /// </summary>
        public int endAddingColumns(string s)
        {
            return 1;
        }

        public int addColumn(string Property, string ReadOnly, string Caption,
            string DefaultView, string Type)
        {
            // Looks for an existing column in the current view with the same FieldName, using
            // string CompareTo. A match keeps its visibility and only gets a new Caption and Tag
            // below.
            TreeList tView = this.GetView(this.currentBOMView);
            TreeListColumn treeListColumn = null;
            foreach (TreeListColumn column in tView.Columns)
            {
                if (column.FieldName.CompareTo(Property) == 0)
                {
                    // if we find it, then modify the existing column
                    treeListColumn = column;
                    break;
                }
            }
            
            // if we didn't find it in the list, then create a new one
            if (treeListColumn == null)
            {
                // add a column to the existing tree control
                treeListColumn = tView.Columns.Add();
                // now we can modify its properties. Everything below here is applicable to effectively
                // newly added columns
                treeListColumn.FieldName = Property;
                treeListColumn.Name = "treeList" + Property;
                // if it is not to go into the default view, then set its visibility to false;
                if(DefaultView.Equals(""))
                    treeListColumn.VisibleIndex = -1;
                else
                {
                    treeListColumn.VisibleIndex = this.columnIndex++;
                }


                // if this is a thumbnail column, we want to insure that the size of this column
                // is set to be fixed.
                if (treeListColumn.FieldName == "Thumbnail")
                {
                    treeListColumn.OptionsColumn.FixedWidth = true;
                }
            }

            treeListColumn.Caption = Caption;

            // The Tag carries the type string for both new and existing columns.
            treeListColumn.Tag = Type;
            this.m_recentlyAddedCustomPropertyColumns.Add(treeListColumn);
            return 1;
        }

        public int insertColumn(int viewIndex, String Property, String ReadOnly, String Caption,
            String DefaultView, String Type, int listPosition, int visiblePosition)
        {
            // Unlike addColumn, this does not look for an existing column with the same field
            // name, so a repeated Property adds a second column.
            TreeList tView = this.GetView(viewIndex);
            // add a column to the existing tree control
            TreeListColumn treeListColumn = null;

            // A listPosition of -1 appends the column to the view's collection; any other value
            // inserts it at that position.
            if (listPosition == -1)
            {
                treeListColumn = tView.Columns.Add();
            }
            else
            {
                treeListColumn = tView.Columns.Insert(listPosition);
            }
            treeListColumn.Caption = Caption;
            treeListColumn.FieldName = Property;
            treeListColumn.Name = "treeList" + Property;
            treeListColumn.Tag = Type;

            // The column stays hidden when DefaultView is empty or visiblePosition is -1.
            if (DefaultView.Equals("") || (visiblePosition == -1))
            {
                treeListColumn.VisibleIndex = -1;
            }
            else
            {
                // ArrayList.Insert throws when visiblePosition exceeds the list's Count. Other
                // columns' VisibleIndex values are not renumbered here.
                m_visibleColumnList.Insert(visiblePosition, treeListColumn);
                treeListColumn.VisibleIndex = visiblePosition;
                this.columnIndex++;
            }
            return 1;
        }

        /// <summary>
        /// Rebuilds the visible list from a view's full column collection, keeping only columns
        /// with VisibleIndex 0 or more, and sorts them with columnVisiblePositionComparer.
        /// </summary>
        private void initializeVisibleColumnList(TreeListColumnCollection fullColumnList)
        {
            m_visibleColumnList.Clear();
            foreach(TreeListColumn column in fullColumnList)
            {
                if (column.VisibleIndex >= 0)
                {
                    m_visibleColumnList.Add(column);
                }
            }
            IComparer comp;
            comp = new columnVisiblePositionComparer();
            m_visibleColumnList.Sort(comp);
        }

        private void clearVisibleColumnList()
        {
            m_visibleColumnList.Clear();
        }

        /// <summary>
        /// Scans the visible list in order and stops at the first column that
        /// BOMTreeTools.relatedColumnName reports as related. It returns that column's
        /// VisibleIndex, not its list position, and sets exact match when the FieldName equals the
        /// property name. With no match, the result is false, -1 and false.
        /// </summary>
        private Boolean hasVisibleRelatedColumn(string propertyInternalName, ref int rPosPropertyVisibleColumn, ref bool rIsExactMatch)
        {
            bool rHasVisibleRelatedColumn = false;
            rIsExactMatch = false;
            rPosPropertyVisibleColumn = -1;
            
            for (int i = 0; i < this.m_visibleColumnList.Count; i++)
            {
                TreeListColumn col = m_visibleColumnList[i] as TreeListColumn;
                if (BOMTreeTools.relatedColumnName(col, propertyInternalName))
                {
                    rHasVisibleRelatedColumn = true;
                    rPosPropertyVisibleColumn = col.VisibleIndex;
                    if (propertyInternalName.CompareTo(col.FieldName) == 0)
                    {
                        rIsExactMatch = true;
                    }
                    break;
                }
            }
            return rHasVisibleRelatedColumn;
        }

        // this function takes a column object and a desired position for that object and adds (or moves it, if
        // it is already in the list) it to that position, returning either 1 if it is added into a new position
        // or 2 if it is moved to a different position. If we pass in a value of -1 for visiblePosition the column
        // will be added to the end of the list. 
        private Int32 addVisibleColumn(ref TreeListColumn newCol, Int32 visiblePosition)
        {
            int retVal = -1;
            // search the visible column list for an extant one, and return it's position
            bool doesAlreadyHaveColumn = findColumnInVisibleList(newCol, ref retVal);


            if( doesAlreadyHaveColumn)
            {
                // if this is true, the we are actually moving an already existing column
                
                // only move the column if its position changes
                if(retVal != visiblePosition)
                {
                    // Check to make sure that we don't exceed the limits of the list;
                    if (visiblePosition < 0 || visiblePosition >= m_visibleColumnList.Count)
                    {
                        // The clamp uses the count before removal, so Count - 1 is exactly the end
                        // slot once the column is taken out.
                        visiblePosition = (m_visibleColumnList.Count - 1);
                    }

                    m_visibleColumnList.RemoveAt(retVal);
                    m_visibleColumnList.Insert(visiblePosition, newCol);
                }
            }
            else
            {
                // also, if no position is given (i.e. -1), then add the new column to
                // the end of the list
                if ((visiblePosition >= 0) && (visiblePosition < m_visibleColumnList.Count))
                {
                    m_visibleColumnList.Insert(visiblePosition, newCol);
                }
                else
                {
                    // if the visible position number is greater than the total number of columns
                    // then put it at the end of the list as well
                    m_visibleColumnList.Add(newCol);
                }
            }
            // finally, now that we've set things up for the new column, we need to sync up the 'VisibleIndex'
            // fields of all of the columns
            updateVisibleColumnIndices();
            
            if (doesAlreadyHaveColumn)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        // -----------------------------------------------------------------------------------
        // Makes sure the indicated column is not visible by removing it from the visible list of columns
        // (if it's there). returns 1 if it is removed, and 0 if it is already removed. updates
        // field that tells column's visible position, as in the parameter
        // -----------------------------------------------------------------------------------
        private int removeVisibleColumn(ref TreeListColumn newCol, ref int columnVisiblePos)
        {
            // put it in the unvisible column
            newCol.VisibleIndex = -1;

            columnVisiblePos = -1;
            bool doesAlreadyHaveColumn = findColumnInVisibleList(newCol, ref columnVisiblePos);

            if (doesAlreadyHaveColumn)
            {
                m_visibleColumnList.RemoveAt(columnVisiblePos);
                updateVisibleColumnIndices();
                return 1;
            }
            else
            {
                return 0;
            }
        }
            
        /// <summary>
        /// Linear search by FieldName that stops at the first match and reports its list position,
        /// or -1 and false.
        /// </summary>
        private Boolean findColumnInVisibleList(TreeListColumn newCol, ref int columnVisiblePos)
        {
            bool doesAlreadyHaveColumn = false;
            columnVisiblePos = -1;
            string colName = newCol.FieldName;
            for (Int32 i = 0; i < this.m_visibleColumnList.Count; i++)
            {
                TreeListColumn col = m_visibleColumnList[i] as TreeListColumn;
                if (colName.CompareTo(col.FieldName.ToString()) == 0)
                {
                    doesAlreadyHaveColumn = true;
                    columnVisiblePos = i;
                    break;
                }
            }
            return doesAlreadyHaveColumn;
        }

        /// <summary>
        /// Removes the first visible entry for each column's field name. Names not in the list are
        /// skipped. VisibleIndex values are not rewritten here; updateVisibleColumnIndices does
        /// that.
        /// </summary>
        private void removeVisibleColumns(ArrayList columnsToRemove)
        {
            foreach (object o in columnsToRemove)
            { 
                TreeListColumn col = (TreeListColumn)o;
                String colName = col.FieldName;

                for (Int32 i = 0; i != this.m_visibleColumnList.Count; i++)
                {
                    if (colName.CompareTo(((TreeListColumn)m_visibleColumnList[i]).FieldName) == 0)
                    {
                        m_visibleColumnList.RemoveAt(i);                        
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies list order onto the columns, so the first entry becomes VisibleIndex 0, the next
        /// 1, and so on.
        /// </summary>
        private void updateVisibleColumnIndices()
        {
            for (int i = 0; i != m_visibleColumnList.Count; i++)
            {
                TreeListColumn col = (TreeListColumn)m_visibleColumnList[i];
                col.VisibleIndex = i;
            }
        }

        private void debugVisibleColumnList(string groupLabel, string columnEntryLabel)
        {
            // Returns at once unless visible-column debug output is switched on.
            if (!m_bShowVisibleColumnDebugOutput)
                return;

            for (int i = 0; i != m_visibleColumnList.Count; i++)
            {
                TreeListColumn col = (TreeListColumn)m_visibleColumnList[i];
            }
        }

        public int removeColumn(int viewIndex, String internalFieldName)
        {
            // test to see if we were passed in the -1 special clause, which means that we want to remove
            // it from the current view, instead
            viewIndex = ((viewIndex >=0) ? viewIndex : tabControl1.SelectedIndex);

            TreeListColumnCollection colList = GetView(viewIndex).Columns;
            // The count is read once. The break after Remove is what keeps the loop from indexing
            // past the shrunken collection.
            int count = colList.Count;
            // now do the removal
            for (int i = 0; i < count; i++)
            {
                // first, get the name of the particular column we are looking at
                if (colList[i].FieldName.CompareTo(internalFieldName) == 0)
                {
                    // The column is recorded, and its sort order is cleared, before it leaves the
                    // view. Only the first column with a matching field name is removed, and
                    // m_visibleColumnList is left as it is.
                    this.m_removedVisibleColumnList.Add(colList[i]);
                    if (colList[i].SortOrder != SortOrder.None)
                        colList[i].SortOrder = SortOrder.None;
                    colList.Remove(colList[i]);
                    break;
                }
            }
            // Returns 1 whether or not a matching column was found.
            return 1;
        }
    }
}
