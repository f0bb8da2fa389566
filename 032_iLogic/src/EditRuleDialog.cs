/*
 * Sets up the iLogic rule editor form for one rule of an Inventor document and keeps its undo/redo
 * menu items and size grip in step with the editor and the window. The constructor first picks an
 * Actipro theme to match the dark or light UI state, then builds the designer controls, records
 * the document, evaluation container and transaction, and configures the parameter, component,
 * file and error tree lists. It then ties the rule text box to a RuleContext, wires every control
 * event, and restores the saved syntax-colouring choice. Order matters: designer controls exist
 * only after InitializeComponent, and the rule context is built only after the container's domain
 * and scan model are initialised. The static _savedLightThemeName is shared by all instances, so a
 * dark-theme dialog can hand the previous light theme back to a later light-theme one.
 */
using Autodesk.iLogic.CommonUI.Utility;
using Autodesk.iLogic.RuleEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using iLogic.Controls;
using iLogic.MainDialogs;
using iLogic.Utility;
using Inventor;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;

namespace iLogic;

[Autodesk.iLogic.Common.Utility.PersistWindowState]
[DesignerGenerated]
internal partial class EditRuleDialog : ThemeableCommonForm
{
	private Inventor.Document m_doc;

	/// <summary>
	/// True only when a document was passed in and it is an assembly; when false, the constructor
	/// removes the Parameters and Files tabs.
	/// </summary>
	private readonly bool m_rootIsAssem;

	private readonly StandardAddInServer m_ourAddin;

	/// <summary>
	/// Cast directly from the container's error list, so an error list of any other type throws
	/// InvalidCastException during construction.
	/// </summary>
	private readonly RuleEvalErrorList m_ruleErrorList;

	private readonly string m_ruleName;

	/// <summary>
	/// The same container object is also stored in m_paramsCont by the constructor, so both fields
	/// start out referring to one instance.
	/// </summary>
	private RuleEvalContainer m_evalCont;

	private readonly iLogic.Utility.ConditionalTransaction m_ruleTransaction;

	private readonly bool m_allowRunAfterEdit;

	private RuleParamContainer m_paramsCont;

	private RuleContext m_ruleContext;

	/// <summary>
	/// Set to -1 by the constructor before any rule text is shown.
	/// </summary>
	private int m_currentLineNum;

	/// <summary>
	/// Starts with exactly one entry, the RuleBeingEdited that wraps the container's rule, which is
	/// also m_currentRule.
	/// </summary>
	private List<RuleBeingEdited> m_rulesList = new List<RuleBeingEdited>();

	private RuleBeingEdited m_currentRule;

	private bool m_ruleModified;

	private bool m_ruleFileReadOnly;

	/// <summary>
	/// Copied from the rule's IsCodeblocks flag; when true the constructor makes the text
	/// read-only, disables the option check boxes and replace controls, removes the Wizards tab and
	/// hides Save and OK.
	/// </summary>
	private bool m_isCodeblocksRule;

	private ImageList m_treeImageList;

	private int m_treeIconInvParams;

	private bool m_paramTreeShown;

	private bool m_compoTreeShown;

	private bool m_fileListShown;

	private TreeList m_curTreeView;

	private bool m_inAutoExpand;

	/// <summary>
	/// Static, so it outlives each dialog: it holds the last Actipro theme name that was not
	/// MetroDark, or MetroLight if none was ever recorded.
	/// </summary>
	private static string _savedLightThemeName;

	private bool isLoaded;

	private bool _isClosing;

	private Inventor.BrowserNodesEnumerator _componentsTreeSecondLevelNodes;

	private bool _inCheckBoxStraightVBClick;

	private IContainer components;

	internal CommonButton OK_Button;

	internal CommonButton Cancel_Button;

	internal iLogic.Controls.RuleEditor RuleTextBox;

	internal XtraTabControl TabControl1;

	internal XtraTabPage TabParameters;

	internal XtraTabPage TabComponents;

	internal XtraTabPage TabFiles;

	internal CommonButton ButtonClearComponents;

	internal System.Windows.Forms.SplitContainer SplitContainerBase;

	internal TableLayoutPanel m_buttonAreaPanel;

	internal System.Windows.Forms.SplitContainer SplitContainerFileTreeTab;

	internal XtraTabPage TabOptions2;

	internal CheckEdit CheckBoxSuppressed;

	internal XtraTabPage TabPageErrors;

	internal XtraTabPage TabPageWarnings;

	internal XtraTabPage TabSearch;

	internal CheckEdit CheckBoxMatchCase;

	internal CommonTextEdit TextBoxReplace;

	internal CommonTextEdit TextBoxFind;

	internal LabelControl labelReplaceWith;

	internal LabelControl labelFindWhat;

	internal CheckEdit CheckBoxWholeWord;

	internal XtraTabControl TabControlForCompos;

	internal XtraTabPage TabPageCompoNames;

	internal XtraTabPage TabPageCompoParams;

	internal System.Windows.Forms.SplitContainer SplitContainerModelTab;

	internal HelpProvider HelpProvider1;

	internal GroupControl groupControl_Options_SyntaxColor;

	internal GroupControl groupControl_Options_Icons;

	internal GroupControl groupControl_Options_RuleBehavior;

	internal CheckEdit CheckBoxFireOthersImmed;

	internal CheckEdit CheckBoxNotAutomatic;

	internal XtraTabPage TabWizards;

	internal CommonButton ButtonCaptureView;

	internal CommonButton ButtonRuleForDialog;

	internal GroupControl groupControl_Options_ParamCaptureSyntax;

	internal CheckEdit CheckBoxCaptureDynaCompo;

	internal System.Windows.Forms.ToolTip ToolTip1;

	internal CheckEdit CheckBoxSilentOperation;

	internal CommonButton ButtonMessageBox;

	internal CommonButton ButtonParamLimits;

	internal CheckEdit CheckBoxStraightVB;

	internal CommonContextMenuStrip ContextMenuStrip1;

	internal ToolStripMenuItem MathFunctionsToolStripMenuItem;

	internal ToolStripMenuItem CutToolStripMenuItem;

	internal ToolStripMenuItem CopyToolStripMenuItem;

	internal ToolStripMenuItem PasteToolStripMenuItem;

	internal ToolStripMenuItem UndoToolStripMenuItem;

	internal ToolStripMenuItem RedoToolStripMenuItem;

	internal ToolStripMenuItem CommentOutToolStripMenuItem;

	internal ToolStripMenuItem UncommentToolStripMenuItem;

	internal ToolStripMenuItem LeftIndentToolStripMenuItem;

	internal ToolStripMenuItem RightIndentToolStripMenuItem;

	internal ToolStripMenuItem SaveSelectedToolStripMenuItem;

	internal ToolStripMenuItem ImportTextToolStripMenuItem;

	internal XtraTabPage SnippetsSystemTabPage;

	internal ToolStripMenuItem CaptureSnippetToolStripMenuItem;

	internal XtraTabPage SnippetsCustomTabPage;

	internal TableLayoutPanel TableLayoutCompoNames;

	internal TableLayoutPanel TableLayoutPanelSearchTab;

	private CommonButton selectFontButton;

	private ToolStripMenuItem outliningToolStripMenuItem;

	private ToolStripMenuItem toggleOutliningExpansionToolStripMenuItem;

	private ToolStripMenuItem toggleAllOutliningToolStripMenuItem;

	private ToolStripMenuItem stopOutliningToolStripMenuItem;

	private ToolStripMenuItem collapseToDefinitionsToolStripMenuItem;

	private ToolStripMenuItem startToolStripMenuItem;

	private DevExpress.XtraBars.Docking.DockManager dockManager1;

	private DevExpress.XtraBars.Docking.DockPanel snippetsDockPanel;

	private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;

	private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;

	private XtraTabControl SnippetsTabControl1;

	private SystemSnippetsControl m_systemSnippetsControl;

	private CustomSnippetsControl m_customSnippetsControl;

	private TableLayoutPanel tableLayoutPanelWizardsTab;

	private TableLayoutPanel m_optionsLayoutPanel;

	private CommonButton Save_Button;

	private LabelControl labelSyntaxColoring;

	private ToolStripMenuItem formatDocumentToolStripMenuItem;

	private ToolStripMenuItem formatSelectionToolStripMenuItem;

	private ToolStripMenuItem headerStatementsToolStripMenuItem;

	private LogLevelControls logLevelControls;

	private GroupControl groupControl_Options_DocBehavior;

	private CheckEdit CheckBoxLegacyRuleRunningOrder;

	private TreeList treeListCompoParams;

	private TreeListColumn treeListColumnName;

	private TreeListColumn treeListColumnEquation;

	private DevExpress.Utils.ToolTipController toolTipController1;

	private CommonTreeList treeListComponentNames;

	private TreeListColumn treeListNameColumn;

	private TreeList treeListFileParams;

	private TreeListColumn treeListColumnFileParamName;

	private TreeListColumn treeListColumnFileParamEquation;

	private CommonTreeList treeListFilesList;

	private TreeListColumn treeListFilesListColumnName;

	private TreeList treeListCompileErrors;

	private TreeList treeListCompileWarnings;

	private TreeListColumn treeListColumnErrors;

	private TreeListColumn treeListColumnWarnings;

	private TreeListWithScroll treeListComponents;

	private TreeListWithScroll treeListDocuments;

	private TreeListColumn treeListComponentsColumn1;

	private TreeListColumn treeListDocumentsColumn1;

	private ComboBoxEdit cbSyntaxColor;

	private TableLayoutPanel tableLayoutPanel_Options_Sub1;

	private RadioGroup radioGroupReplace;

	private TableLayoutPanel tableLayoutPanel_Options_Sub2;

	private TableLayoutPanel tableLayoutPanel_Options_Sub4;

	private TableLayoutPanel tableLayoutPanel_Options_Sub3;

	private PanelControl panelControl_RuleTextBox;

	private TableLayoutPanel tableLayoutPanelMatchCheckboxes;

	private TableLayoutPanel tableLayoutPanelFindButtons;

	internal CommonButton ButtonFindPrevious;

	internal CommonButton ButtonFindNext;

	private TableLayoutPanel tableLayoutPanelReplaceButtons;

	internal CommonButton ButtonReplace;

	internal CommonButton ButtonReplaceAll;

	private FourIconControl fourIconControl1;

	private CommonContextMenuStrip m_paramContextMenuStrip;

	private Control m_curControl;

	/// <summary>
	/// Keyed by tree node, so each expanded node in the model trees can keep its own expansion
	/// indices.
	/// </summary>
	private Dictionary<TreeListNode, NodeExpansionIndices> m_nodeExpandIndices = new Dictionary<TreeListNode, NodeExpansionIndices>();

	private TreeListScrollLoader<BrowserNode> _componentsTreeLoader;

	private IEnumerator<BrowserNode> _browserNodeEnumerator;

	private TreeListScrollLoader<Inventor.Document> _fileTreeLoader;

	private IEnumerator<Inventor.Document> _docFileEnumerator;

	private bool m_curDirIsReverse;

	private ParameterLimitsWizard m_paramLimitsDialog;

	/// <summary>
	/// Starts as true for each new dialog.
	/// </summary>
	private bool RespondToDocumentIsModifiedChanged { get; set; } = true;


	internal EditRuleDialog(Inventor.Document doc, string ruleName, RuleEvalContainer ruleEvalCont, iLogic.Utility.ConditionalTransaction ruleTransaction, bool allowRunAfterEdit)
	{
		// The Tag string identifies this form by a fixed name rather than by its type.
		Tag = "EditRuleDialog";
		SyntaxEditorLocalizer.Localize();
		CommonFormExtensions.SetDevExpressDefaultFont();

		// In dark mode the current Actipro theme is remembered before switching to MetroDark,
		// unless it is already MetroDark, so a later light-mode dialog can restore it. For
		// example, a user on a custom light theme opens the editor in dark mode: that name is
		// saved, and the next light-mode dialog sets it back instead of staying dark.
		if (ThemeState.IsDarkTheme)
		{
			ActiproSoftware.Windows.Themes.ThemeManager.AreNativeThemesEnabled = true;
			string text = ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme;
			if (text != "MetroDark")
			{
				_savedLightThemeName = text;
			}
			ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = "MetroDark";
		}
		else
		{
			// The first light-mode dialog in a session, with nothing saved yet, falls back to
			// MetroLight.
			if (string.IsNullOrEmpty(_savedLightThemeName))
			{
				_savedLightThemeName = "MetroLight";
			}
			ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = _savedLightThemeName;
		}

		SyntaxEditorLanguage.EnsureCompletionFiltersConnector();

		// Creates all designer controls; every later line that touches a control depends on this
		// having run first.
		InitializeComponent();
		ApplyPanelPadding();
		// Progress is advanced once here, after the controls exist, and once more at the very end
		// of the constructor.
		FormCover.AdvanceProgress();

		InitializeContextMenuImages();

		m_doc = doc;
		// The null-conditional test makes a null document count as not an assembly.
		m_rootIsAssem = doc?.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject;
		m_ourAddin = StandardAddInServer.Instance;
		m_ruleName = ruleName;
		m_ruleErrorList = (RuleEvalErrorList)ruleEvalCont.GetErrorList();
		m_evalCont = ruleEvalCont;
		m_ruleTransaction = ruleTransaction;
		m_allowRunAfterEdit = allowRunAfterEdit;
		m_paramsCont = ruleEvalCont;
		// The rule is wrapped once here, and that same object is later handed to the RuleContext,
		// so edits tracked by the context and by the dialog refer to the same rule.
		m_currentRule = new RuleBeingEdited(m_evalCont.Rule);
		m_rulesList.Add(m_currentRule);
		m_currentLineNum = -1;
		InitializeLegacyRuleRunningOrderOption();
		cbSyntaxColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
		// A 32-bit image list whose height is derived from the document tree's font, so icons
		// scale with the text size; white is treated as transparent.
		m_treeImageList = new ImageList();
		m_treeImageList.ColorDepth = ColorDepth.Depth32Bit;
		SizeFromFont.SetImageListHeightFromFont(m_treeImageList, treeListDocuments.Font);
		m_treeImageList.TransparentColor = System.Drawing.Color.White;
		// The four parameter and name lists get the default read-only options; the component and
		// document trees below also show expand buttons and root lines, since they are
		// hierarchical.
		ReadOnlyTreeList_SetOptions(treeListCompoParams);
		ReadOnlyTreeList_SetOptions(treeListFileParams);
		ReadOnlyTreeList_SetOptions(treeListComponentNames);
		ReadOnlyTreeList_SetOptions(treeListFilesList);
		// Error and warning lists are only made non-editable and unfilterable, not given the full
		// read-only treatment.
		treeListCompileErrors.OptionsBehavior.Editable = false;
		treeListCompileErrors.OptionsCustomization.AllowFilter = false;
		treeListCompileWarnings.OptionsBehavior.Editable = false;
		treeListCompileWarnings.OptionsCustomization.AllowFilter = false;
		ReadOnlyTreeList_SetOptions(treeListComponents, showButtons: true, showRoot: true);
		ReadOnlyTreeList_SetOptions(treeListDocuments, showButtons: true, showRoot: true);
		ModelTreeSetDisplayOptions(treeListComponents);
		ModelTreeSetDisplayOptions(treeListDocuments);

		((TreeList)treeListDocuments).OptionsSelection.MultiSelect = false;

		CheckBoxSuppressed.Checked = false;
		// Part and drawing documents have no components or referenced files to browse, so the
		// Parameters and Files tabs are removed.
		if (!m_rootIsAssem)
		{
			TabControl1.TabPages.Remove(TabParameters);
			TabControl1.TabPages.Remove(TabFiles);
		}
		ErrorTabsDisable();

		// Reading Handle forces the form's window handle to be created now, during construction,
		// so the editor has a parent window from the start.
		RuleTextBox.ParentWindowHandle = Handle;
		// The container's other domain and its model scan are set up before the RuleContext is
		// built from the document and parameter container.
		ruleEvalCont.GetOrCreateOtherDomain();
		m_paramsCont.InitScanModel();
		m_ruleContext = new RuleContext(m_doc, m_paramsCont)
		{
			RuleBeingEdited = m_currentRule
		};
		RuleTextBox.RuleContext = m_ruleContext;
		// Parameter names are supplied to the name list only for internal rules that are not
		// straight VB; external or straight-VB rules get null instead.
		ParameterNameList.SetRuleParameters((CurrentRuleIsExternal() || m_currentRule.RuleOptions.IsStraightVb) ? null : m_paramsCont);
		// The dialog opens in the unmodified state, with the button states refreshed to match.
		MarkRuleAsModified(modified: false, ensureButtonState: true);
		m_isCodeblocksRule = m_evalCont.Rule.IsCodeblocks;
		if (m_isCodeblocksRule)
		{
			RuleTextBox.IsDocumentReadOnly = true;
			RuleTextBox.GeneralStatusText = iLogic.My.Resources.StringsA1.CodeblocksRuleTextReadOnly;
			// The read-only status text is shown in light red on dark themes and dark red on light
			// themes so it stays readable against either background.
			RuleTextBox.GeneralStatusForeColor = ThemeState.IsDarkTheme ? System.Drawing.Color.FromArgb(255, 180, 180) : System.Drawing.Color.FromArgb(80, 0, 0);
			CheckBoxFireOthersImmed.Enabled = false;
			CheckBoxNotAutomatic.Enabled = false;
			CheckBoxSuppressed.Enabled = false;
			CheckBoxSilentOperation.Enabled = false;
			CheckBoxStraightVB.Enabled = false;
			ButtonReplace.Enabled = false;
			ButtonReplaceAll.Enabled = false;
			radioGroupReplace.Enabled = false;
			TextBoxReplace.Enabled = false;
			TabControl1.TabPages.Remove(TabWizards);
			// With OK both hidden and disabled, a codeblocks rule can only be closed without
			// saving its text.
			Save_Button.Visible = false;
			OK_Button.Visible = false;
			OK_Button.Enabled = false;
		}
		// From here on each control event is connected to its handler; the dialog reacts to
		// nothing until these subscriptions exist.
		Resize += EditRuleDialog_Resize;
		OK_Button.Click += OK_Button_Click;
		Cancel_Button.Click += Cancel_Button_Click;
		TabControl1.Selected += TabControl1_Selected;
		((TreeList)treeListDocuments).BeforeExpand += TreeViewParameters_BeforeExpand;
		((TreeList)treeListComponents).BeforeExpand += TreeViewComponents_BeforeExpand;
		((TreeList)treeListDocuments).AfterExpand += ModelTreeList_AfterExpand;
		((TreeList)treeListComponents).AfterExpand += ModelTreeList_AfterExpand;
		((TreeList)treeListDocuments).AfterCollapse += ModelTreeList_AfterCollapse;
		((TreeList)treeListComponents).AfterCollapse += ModelTreeList_AfterCollapse;
		((TreeList)treeListDocuments).FocusedNodeChanged += TreeViewParameters_FocusedNodeChanged;
		// Both model trees share one MouseDown handler from TreeListUtils, as do the two parameter
		// lists further down.
		treeListDocuments.MouseDown += TreeListUtils.TreeListMouseDown;
		treeListComponents.MouseDown += TreeListUtils.TreeListMouseDown;
		((TreeList)treeListComponents).FocusedNodeChanged += TreeViewComponents_FocusedNodeChanged;
		treeListComponents.KeyUp += TreeViewComponents_KeyUp;
		ButtonClearComponents.Click += ButtonClearComponents_Click;
		treeListFileParams.MouseDoubleClick += ListViewParams_MouseDoubleClick;
		treeListCompoParams.MouseDoubleClick += ListViewParams_MouseDoubleClick;
		treeListComponentNames.MouseDoubleClick += ComponentNamesList_MouseDoubleClick;
		treeListFilesList.MouseDoubleClick += ListViewFiles_MouseDoubleClick;
		treeListFileParams.MouseDown += TreeListUtils.TreeListMouseDown;
		treeListCompoParams.MouseDown += TreeListUtils.TreeListMouseDown;
		// The straight-VB and suppressed check boxes each handle both Click and CheckedChanged, so
		// a user click and a programmatic change of the Checked value are seen separately.
		CheckBoxStraightVB.Click += CheckBoxStraightVB_Click;
		CheckBoxStraightVB.CheckedChanged += CheckBoxStraightVB_CheckedChanged;
		CheckBoxSuppressed.Click += CheckBoxSuppressed_Click;
		CheckBoxSuppressed.CheckedChanged += CheckBoxSuppressed_CheckedChanged;

		// The three rule-behaviour check boxes share a single Click handler.
		CheckBoxFireOthersImmed.Click += OptionsCheckBox_Click;
		CheckBoxNotAutomatic.Click += OptionsCheckBox_Click;
		CheckBoxSilentOperation.Click += OptionsCheckBox_Click;
		// Shortcut keys are assigned in code rather than in the designer, so they show in the
		// context menu next to each item.
		CutToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.X;
		CopyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
		PasteToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.V;
		UndoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Z;
		RedoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Y;
		CommentOutToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.K;
		UncommentToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.U;
		LeftIndentToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.I;
		ContextMenuStrip1.Opening += ContextMenuStrip1_Opening;
		CutToolStripMenuItem.Click += CutToolStripMenuItem_Click;
		CopyToolStripMenuItem.Click += CopyToolStripMenuItem_Click;
		PasteToolStripMenuItem.Click += PasteToolStripMenuItem_Click;
		UndoToolStripMenuItem.Click += UndoToolStripMenuItem_Click;
		RedoToolStripMenuItem.Click += RedoToolStripMenuItem_Click;
		CommentOutToolStripMenuItem.Click += CommentOutToolStripMenuItem_Click;
		UncommentToolStripMenuItem.Click += UncommentSelectionToolStripMenuItem_Click;
		LeftIndentToolStripMenuItem.Click += LeftIndentToolStripMenuItem_Click;
		RightIndentToolStripMenuItem.Click += RightIndentToolStripMenuItem_Click;
		SaveSelectedToolStripMenuItem.Click += SaveSelectedToolStripMenuItem_Click;
		ImportTextToolStripMenuItem.Click += ImportTextToolStripMenuItem_Click;
		formatDocumentToolStripMenuItem.Click += FormatDocumentToolStripMenuItem_Click;
		formatSelectionToolStripMenuItem.Click += FormatSelectionToolStripMenuItem_Click;
		treeListCompileErrors.MouseDoubleClick += ListViewErrors_MouseDoubleClick;
		treeListCompileWarnings.MouseDoubleClick += ListViewWarnings_MouseDoubleClick;
		// Errors and warnings share one focused-node handler, so moving the selection in either
		// list is handled the same way.
		treeListCompileErrors.FocusedNodeChanged += TreeListCompileErrorsOnFocusedNodeChanged;
		treeListCompileWarnings.FocusedNodeChanged += TreeListCompileErrorsOnFocusedNodeChanged;
		RuleTextBox.TextChanged += RuleTextBox_TextChanged;
		ButtonFindNext.Click += ButtonFindNext_Click;
		ButtonFindPrevious.Click += ButtonFindPrevious_Click;
		ButtonReplace.Click += ButtonReplace_Click;
		ButtonReplaceAll.Click += ButtonReplaceAll_Click;
		RuleTextBox.FindCommand += RuleTextBox_FindCommand;
		RuleTextBox.FindNextCommand += RuleTextBox_FindNextCommand;
		// Saving from inside the editor goes through the same handler as the Save button, and the
		// editor's close request goes through the Cancel handler.
		RuleTextBox.SaveDocumentEvent += OnSaveButtonClicked;
		RuleTextBox.CloseRuleEditEvent += Cancel_Button_Click;
		RuleTextBox.CanUndoRedoChanged += RuleTextBox_CanUndoRedoChanged;
		CaptureSnippetToolStripMenuItem.Click += CaptureSnippetToolStripMenuItem_Click;
		ToolTip1.Draw += ToolTip1_Draw;
		ButtonRuleForDialog.Click += ButtonRuleForDialog_Click;
		ButtonCaptureView.Click += ButtonCaptureView_Click;
		ButtonMessageBox.Click += ButtonMessageBox_Click;
		ButtonParamLimits.Click += ButtonParamLimits_Click;
		// The editor receives a delegate rather than a value, so it asks whether the rule is
		// external each time it needs to know.
		RuleTextBox.IsExternalRuleHandler = CurrentRuleIsExternal;
		SetupMathFunctionsMenu();
		SetupHeaderStatementsMenu();
		ContextMenuStrip1.UpdateTheme();
		// The stored setting is accepted only if it is a defined colour-scheme value; anything
		// else falls back to 0. For example, a stored 9 with no matching enum member becomes 0,
		// and 0 is then used both as the combo-box index and as the editor's scheme.
		int num = global::iLogic.Properties.Settings.Default.RuleEditorSyntaxColoring;
		if (!Enum.IsDefined(typeof(SyntaxEditorColorScheme.ColorSchemes), num))
		{
			num = 0;
		}
		cbSyntaxColor.SelectedIndex = num;
		RuleTextBox.SyntaxColorScheme = (SyntaxEditorColorScheme.ColorSchemes)num;
		// F1 on the form opens the Rule_Editor topic in the iLogic help file.
		HelpProvider1.HelpNamespace = Autodesk.iLogic.Common.iLogicDirectories.HelpPath;
		HelpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
		HelpProvider1.SetHelpKeyword(this, "Rule_Editor.htm");
		// Form.Controls holds only the form's direct children, so only top-level controls get this
		// help handler; nested controls rely on help requests bubbling up to them.
		foreach (Control control in Controls)
		{
			control.HelpRequested += ControlOnHelpRequested;
		}
		FormCover.AdvanceProgress();
	}

	/// <summary>
	/// The size grip is hidden while maximized and restored when the window returns to normal size;
	/// minimizing leaves it unchanged.
	/// </summary>
	private void EditRuleDialog_Resize(object sender, EventArgs e)
	{
		if (base.WindowState == FormWindowState.Maximized)
		{
			base.SizeGripStyle = SizeGripStyle.Hide;
		}
		else if (base.WindowState == FormWindowState.Normal)
		{
			base.SizeGripStyle = SizeGripStyle.Auto;
		}
	}

	/// <summary>
	/// The Undo and Redo menu items follow the editor's own undo state, so they are enabled only
	/// when the editor reports something to undo or redo.
	/// </summary>
	private void RuleTextBox_CanUndoRedoChanged(object sender, CanUndoRedoEventArgs e)
	{
		UndoToolStripMenuItem.Enabled = e.CanUndo;
		RedoToolStripMenuItem.Enabled = e.CanRedo;
	}
}
