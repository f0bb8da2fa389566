using Autodesk.iLogic.CommonUI.UI;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace iLogic;

internal partial class EditRuleDialog : ThemeableCommonForm
{
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.components = new global::System.ComponentModel.Container();
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(EditRuleDialog));
        RadioGroupItem radioGroupItem1 = new RadioGroupItem();
        RadioGroupItem radioGroupItem2 = new RadioGroupItem();
        SplitContainerBase = new SplitContainer();
        TabControl1 = new XtraTabControl();
        TabComponents = new XtraTabPage();
        SplitContainerModelTab = new SplitContainer();
        treeListComponents = new TreeListWithScroll();
        treeListComponentsColumn1 = new TreeListColumn();
        TabControlForCompos = new XtraTabControl();
        TabPageCompoParams = new XtraTabPage();
        treeListCompoParams = new TreeList();
        treeListColumnName = new TreeListColumn();
        treeListColumnEquation = new TreeListColumn();
        toolTipController1 = new DevExpress.Utils.ToolTipController(components);
        TabPageCompoNames = new XtraTabPage();
        TableLayoutCompoNames = new TableLayoutPanel();
        ButtonClearComponents = new CommonButton();
        treeListComponentNames = new CommonTreeList();
        treeListNameColumn = new TreeListColumn();
        TabParameters = new XtraTabPage();
        SplitContainerFileTreeTab = new SplitContainer();
        treeListDocuments = new TreeListWithScroll();
        treeListDocumentsColumn1 = new TreeListColumn();
        treeListFileParams = new TreeList();
        treeListColumnFileParamName = new TreeListColumn();
        treeListColumnFileParamEquation = new TreeListColumn();
        TabFiles = new XtraTabPage();
        treeListFilesList = new CommonTreeList();
        treeListFilesListColumnName = new TreeListColumn();
        TabOptions2 = new XtraTabPage();
        m_optionsLayoutPanel = new TableLayoutPanel();
        groupControl_Options_ParamCaptureSyntax = new GroupControl();
        tableLayoutPanel_Options_Sub4 = new TableLayoutPanel();
        CheckBoxCaptureDynaCompo = new CheckEdit();
        groupControl_Options_RuleBehavior = new GroupControl();
        tableLayoutPanel_Options_Sub1 = new TableLayoutPanel();
        CheckBoxSuppressed = new CheckEdit();
        CheckBoxStraightVB = new CheckEdit();
        CheckBoxSilentOperation = new CheckEdit();
        CheckBoxNotAutomatic = new CheckEdit();
        CheckBoxFireOthersImmed = new CheckEdit();
        groupControl_Options_DocBehavior = new GroupControl();
        tableLayoutPanel_Options_Sub3 = new TableLayoutPanel();
        CheckBoxLegacyRuleRunningOrder = new CheckEdit();
        groupControl_Options_SyntaxColor = new GroupControl();
        tableLayoutPanel_Options_Sub2 = new TableLayoutPanel();
        labelSyntaxColoring = new LabelControl();
        cbSyntaxColor = new ComboBoxEdit();
        selectFontButton = new CommonButton();
        groupControl_Options_Icons = new GroupControl();
        fourIconControl1 = new iLogic.Controls.FourIconControl();
        TabSearch = new XtraTabPage();
        TableLayoutPanelSearchTab = new TableLayoutPanel();
        tableLayoutPanelFindButtons = new TableLayoutPanel();
        ButtonFindPrevious = new CommonButton();
        ButtonFindNext = new CommonButton();
        TextBoxFind = new CommonTextEdit();
        labelFindWhat = new LabelControl();
        radioGroupReplace = new RadioGroup();
        TextBoxReplace = new CommonTextEdit();
        labelReplaceWith = new LabelControl();
        tableLayoutPanelReplaceButtons = new TableLayoutPanel();
        ButtonReplace = new CommonButton();
        ButtonReplaceAll = new CommonButton();
        tableLayoutPanelMatchCheckboxes = new TableLayoutPanel();
        CheckBoxWholeWord = new CheckEdit();
        CheckBoxMatchCase = new CheckEdit();
        TabWizards = new XtraTabPage();
        tableLayoutPanelWizardsTab = new TableLayoutPanel();
        ButtonParamLimits = new CommonButton();
        ButtonRuleForDialog = new CommonButton();
        ButtonCaptureView = new CommonButton();
        ButtonMessageBox = new CommonButton();
        TabPageErrors = new XtraTabPage();
        treeListCompileErrors = new TreeList();
        treeListColumnErrors = new TreeListColumn();
        TabPageWarnings = new XtraTabPage();
        treeListCompileWarnings = new TreeList();
        treeListColumnWarnings = new TreeListColumn();
        panelControl_RuleTextBox = new PanelControl();
        RuleTextBox = new iLogic.Controls.RuleEditor();
        ContextMenuStrip1 = new CommonContextMenuStrip(components);
        outliningToolStripMenuItem = new ToolStripMenuItem();
        toggleOutliningExpansionToolStripMenuItem = new ToolStripMenuItem();
        toggleAllOutliningToolStripMenuItem = new ToolStripMenuItem();
        stopOutliningToolStripMenuItem = new ToolStripMenuItem();
        collapseToDefinitionsToolStripMenuItem = new ToolStripMenuItem();
        startToolStripMenuItem = new ToolStripMenuItem();
        headerStatementsToolStripMenuItem = new ToolStripMenuItem();
        MathFunctionsToolStripMenuItem = new ToolStripMenuItem();
        CutToolStripMenuItem = new ToolStripMenuItem();
        CopyToolStripMenuItem = new ToolStripMenuItem();
        PasteToolStripMenuItem = new ToolStripMenuItem();
        UndoToolStripMenuItem = new ToolStripMenuItem();
        RedoToolStripMenuItem = new ToolStripMenuItem();
        CommentOutToolStripMenuItem = new ToolStripMenuItem();
        UncommentToolStripMenuItem = new ToolStripMenuItem();
        LeftIndentToolStripMenuItem = new ToolStripMenuItem();
        RightIndentToolStripMenuItem = new ToolStripMenuItem();
        formatDocumentToolStripMenuItem = new ToolStripMenuItem();
        formatSelectionToolStripMenuItem = new ToolStripMenuItem();
        SaveSelectedToolStripMenuItem = new ToolStripMenuItem();
        ImportTextToolStripMenuItem = new ToolStripMenuItem();
        CaptureSnippetToolStripMenuItem = new ToolStripMenuItem();
        Cancel_Button = new CommonButton();
        OK_Button = new CommonButton();
        m_buttonAreaPanel = new TableLayoutPanel();
        Save_Button = new CommonButton();
        logLevelControls = new Controls.LogLevelControls();
        HelpProvider1 = new HelpProvider();
        SnippetsTabControl1 = new XtraTabControl();
        SnippetsSystemTabPage = new XtraTabPage();
        m_systemSnippetsControl = new Controls.SystemSnippetsControl();
        SnippetsCustomTabPage = new XtraTabPage();
        m_customSnippetsControl = new Controls.CustomSnippetsControl();
        ToolTip1 = new ToolTip(components);
        dockManager1 = new DockManager(components);
        barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(components);
        snippetsDockPanel = new DockPanel();
        dockPanel1_Container = new ControlContainer();
        ((ISupportInitialize)SplitContainerBase).BeginInit();
        SplitContainerBase.Panel1.SuspendLayout();
        SplitContainerBase.Panel2.SuspendLayout();
        SplitContainerBase.SuspendLayout();
        ((ISupportInitialize)TabControl1).BeginInit();
        TabControl1.SuspendLayout();
        TabComponents.SuspendLayout();
        ((ISupportInitialize)SplitContainerModelTab).BeginInit();
        SplitContainerModelTab.Panel1.SuspendLayout();
        SplitContainerModelTab.Panel2.SuspendLayout();
        SplitContainerModelTab.SuspendLayout();
        ((ISupportInitialize)treeListComponents).BeginInit();
        ((ISupportInitialize)TabControlForCompos).BeginInit();
        TabControlForCompos.SuspendLayout();
        TabPageCompoParams.SuspendLayout();
        ((ISupportInitialize)treeListCompoParams).BeginInit();
        TabPageCompoNames.SuspendLayout();
        TableLayoutCompoNames.SuspendLayout();
        ((ISupportInitialize)treeListComponentNames).BeginInit();
        TabParameters.SuspendLayout();
        ((ISupportInitialize)SplitContainerFileTreeTab).BeginInit();
        SplitContainerFileTreeTab.Panel1.SuspendLayout();
        SplitContainerFileTreeTab.Panel2.SuspendLayout();
        SplitContainerFileTreeTab.SuspendLayout();
        ((ISupportInitialize)treeListDocuments).BeginInit();
        ((ISupportInitialize)treeListFileParams).BeginInit();
        TabFiles.SuspendLayout();
        ((ISupportInitialize)treeListFilesList).BeginInit();
        TabOptions2.SuspendLayout();
        m_optionsLayoutPanel.SuspendLayout();
        ((ISupportInitialize)groupControl_Options_ParamCaptureSyntax).BeginInit();
        groupControl_Options_ParamCaptureSyntax.SuspendLayout();
        tableLayoutPanel_Options_Sub4.SuspendLayout();
        ((ISupportInitialize)CheckBoxCaptureDynaCompo.Properties).BeginInit();
        ((ISupportInitialize)groupControl_Options_RuleBehavior).BeginInit();
        groupControl_Options_RuleBehavior.SuspendLayout();
        tableLayoutPanel_Options_Sub1.SuspendLayout();
        ((ISupportInitialize)CheckBoxSuppressed.Properties).BeginInit();
        ((ISupportInitialize)CheckBoxStraightVB.Properties).BeginInit();
        ((ISupportInitialize)CheckBoxSilentOperation.Properties).BeginInit();
        ((ISupportInitialize)CheckBoxNotAutomatic.Properties).BeginInit();
        ((ISupportInitialize)CheckBoxFireOthersImmed.Properties).BeginInit();
        ((ISupportInitialize)groupControl_Options_DocBehavior).BeginInit();
        groupControl_Options_DocBehavior.SuspendLayout();
        tableLayoutPanel_Options_Sub3.SuspendLayout();
        ((ISupportInitialize)CheckBoxLegacyRuleRunningOrder.Properties).BeginInit();
        ((ISupportInitialize)groupControl_Options_SyntaxColor).BeginInit();
        groupControl_Options_SyntaxColor.SuspendLayout();
        tableLayoutPanel_Options_Sub2.SuspendLayout();
        ((ISupportInitialize)cbSyntaxColor.Properties).BeginInit();
        ((ISupportInitialize)groupControl_Options_Icons).BeginInit();
        groupControl_Options_Icons.SuspendLayout();
        TabSearch.SuspendLayout();
        TableLayoutPanelSearchTab.SuspendLayout();
        tableLayoutPanelFindButtons.SuspendLayout();
        ((ISupportInitialize)TextBoxFind.Properties).BeginInit();
        ((ISupportInitialize)radioGroupReplace.Properties).BeginInit();
        ((ISupportInitialize)TextBoxReplace.Properties).BeginInit();
        tableLayoutPanelReplaceButtons.SuspendLayout();
        tableLayoutPanelMatchCheckboxes.SuspendLayout();
        ((ISupportInitialize)CheckBoxWholeWord.Properties).BeginInit();
        ((ISupportInitialize)CheckBoxMatchCase.Properties).BeginInit();
        TabWizards.SuspendLayout();
        tableLayoutPanelWizardsTab.SuspendLayout();
        TabPageErrors.SuspendLayout();
        ((ISupportInitialize)treeListCompileErrors).BeginInit();
        TabPageWarnings.SuspendLayout();
        ((ISupportInitialize)treeListCompileWarnings).BeginInit();
        ((ISupportInitialize)panelControl_RuleTextBox).BeginInit();
        panelControl_RuleTextBox.SuspendLayout();
        ContextMenuStrip1.SuspendLayout();
        m_buttonAreaPanel.SuspendLayout();
        ((ISupportInitialize)SnippetsTabControl1).BeginInit();
        SnippetsTabControl1.SuspendLayout();
        SnippetsSystemTabPage.SuspendLayout();
        SnippetsCustomTabPage.SuspendLayout();
        ((ISupportInitialize)dockManager1).BeginInit();
        ((ISupportInitialize)barAndDockingController1).BeginInit();
        snippetsDockPanel.SuspendLayout();
        dockPanel1_Container.SuspendLayout();
        SuspendLayout();
        // 
        // SplitContainerBase
        // 
        resources.ApplyResources(SplitContainerBase, "SplitContainerBase");
        SplitContainerBase.FixedPanel = FixedPanel.Panel1;
        SplitContainerBase.Name = "SplitContainerBase";
        // 
        // SplitContainerBase.Panel1
        // 
        SplitContainerBase.Panel1.Controls.Add(TabControl1);
        // 
        // SplitContainerBase.Panel2
        // 
        SplitContainerBase.Panel2.Controls.Add(panelControl_RuleTextBox);
        SplitContainerBase.SplitterMoved += SplitContainer1Moved;
        // 
        // TabControl1
        // 
        resources.ApplyResources(TabControl1, "TabControl1");
        TabControl1.Name = "TabControl1";
        TabControl1.SelectedTabPage = TabComponents;
        TabControl1.TabPages.AddRange(new XtraTabPage[] { TabComponents, TabParameters, TabFiles, TabOptions2, TabSearch, TabWizards, TabPageErrors, TabPageWarnings });
        // 
        // TabComponents
        // 
        TabComponents.Controls.Add(SplitContainerModelTab);
        resources.ApplyResources(TabComponents, "TabComponents");
        TabComponents.Name = "TabComponents";
        // 
        // SplitContainerModelTab
        // 
        resources.ApplyResources(SplitContainerModelTab, "SplitContainerModelTab");
        SplitContainerModelTab.FixedPanel = FixedPanel.Panel1;
        SplitContainerModelTab.Name = "SplitContainerModelTab";
        // 
        // SplitContainerModelTab.Panel1
        // 
        SplitContainerModelTab.Panel1.Controls.Add(treeListComponents);
        // 
        // SplitContainerModelTab.Panel2
        // 
        SplitContainerModelTab.Panel2.Controls.Add(TabControlForCompos);
        SplitContainerModelTab.SplitterMoved += SplitContainerComposMoved;
        // 
        // treeListComponents
        // 
        treeListComponents.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListComponents.Columns.AddRange(new TreeListColumn[] { treeListComponentsColumn1 });
        resources.ApplyResources(treeListComponents, "treeListComponents");
        treeListComponents.ItemHeightIsSetFromFont = false;
        treeListComponents.Name = "treeListComponents";
        treeListComponents.OptionsView.ShowColumns = false;
        treeListComponents.ReorderEnabled = false;
        treeListComponents.SelectedNode = null;
        // 
        // treeListComponentsColumn1
        // 
        resources.ApplyResources(treeListComponentsColumn1, "treeListComponentsColumn1");
        treeListComponentsColumn1.FieldName = "treeListColumn1";
        treeListComponentsColumn1.Name = "treeListComponentsColumn1";
        // 
        // TabControlForCompos
        // 
        resources.ApplyResources(TabControlForCompos, "TabControlForCompos");
        TabControlForCompos.Name = "TabControlForCompos";
        TabControlForCompos.SelectedTabPage = TabPageCompoParams;
        TabControlForCompos.TabPages.AddRange(new XtraTabPage[] { TabPageCompoParams, TabPageCompoNames });
        // 
        // TabPageCompoParams
        // 
        TabPageCompoParams.Controls.Add(treeListCompoParams);
        resources.ApplyResources(TabPageCompoParams, "TabPageCompoParams");
        TabPageCompoParams.Name = "TabPageCompoParams";
        // 
        // treeListCompoParams
        // 
        treeListCompoParams.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListCompoParams.Columns.AddRange(new TreeListColumn[] { treeListColumnName, treeListColumnEquation });
        resources.ApplyResources(treeListCompoParams, "treeListCompoParams");
        treeListCompoParams.Name = "treeListCompoParams";
        treeListCompoParams.ToolTipController = toolTipController1;
        // 
        // treeListColumnName
        // 
        resources.ApplyResources(treeListColumnName, "treeListColumnName");
        treeListColumnName.FieldName = "Name";
        treeListColumnName.Name = "treeListColumnName";
        // 
        // treeListColumnEquation
        // 
        resources.ApplyResources(treeListColumnEquation, "treeListColumnEquation");
        treeListColumnEquation.FieldName = "Equation";
        treeListColumnEquation.Name = "treeListColumnEquation";
        // 
        // toolTipController1
        // 
        toolTipController1.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(toolTipController1_GetActiveObjectInfo);
        // 
        // TabPageCompoNames
        // 
        TabPageCompoNames.Controls.Add(TableLayoutCompoNames);
        resources.ApplyResources(TabPageCompoNames, "TabPageCompoNames");
        TabPageCompoNames.Name = "TabPageCompoNames";
        // 
        // TableLayoutCompoNames
        // 
        resources.ApplyResources(TableLayoutCompoNames, "TableLayoutCompoNames");
        TableLayoutCompoNames.Controls.Add(ButtonClearComponents, 0, 1);
        TableLayoutCompoNames.Controls.Add(treeListComponentNames, 0, 0);
        TableLayoutCompoNames.Name = "TableLayoutCompoNames";
        // 
        // ButtonClearComponents
        // 
        resources.ApplyResources(ButtonClearComponents, "ButtonClearComponents");
        ButtonClearComponents.Name = "ButtonClearComponents";
        // 
        // treeListComponentNames
        // 
        treeListComponentNames.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListComponentNames.Columns.AddRange(new TreeListColumn[] { treeListNameColumn });
        resources.ApplyResources(treeListComponentNames, "treeListComponentNames");
        treeListComponentNames.ItemHeightIsSetFromFont = false;
        treeListComponentNames.Name = "treeListComponentNames";
        treeListComponentNames.ReorderEnabled = false;
        treeListComponentNames.SelectedNode = null;
        // 
        // treeListNameColumn
        // 
        resources.ApplyResources(treeListNameColumn, "treeListNameColumn");
        treeListNameColumn.FieldName = "Name";
        treeListNameColumn.Name = "treeListNameColumn";
        // 
        // TabParameters
        // 
        TabParameters.Controls.Add(SplitContainerFileTreeTab);
        resources.ApplyResources(TabParameters, "TabParameters");
        TabParameters.Name = "TabParameters";
        // 
        // SplitContainerFileTreeTab
        // 
        resources.ApplyResources(SplitContainerFileTreeTab, "SplitContainerFileTreeTab");
        SplitContainerFileTreeTab.FixedPanel = FixedPanel.Panel1;
        SplitContainerFileTreeTab.Name = "SplitContainerFileTreeTab";
        // 
        // SplitContainerFileTreeTab.Panel1
        // 
        SplitContainerFileTreeTab.Panel1.Controls.Add(treeListDocuments);
        // 
        // SplitContainerFileTreeTab.Panel2
        // 
        SplitContainerFileTreeTab.Panel2.Controls.Add(treeListFileParams);
        SplitContainerFileTreeTab.SplitterMoved += SplitContainer2Moved;
        // 
        // treeListDocuments
        // 
        treeListDocuments.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListDocuments.Columns.AddRange(new TreeListColumn[] { treeListDocumentsColumn1 });
        resources.ApplyResources(treeListDocuments, "treeListDocuments");
        treeListDocuments.ItemHeightIsSetFromFont = false;
        treeListDocuments.Name = "treeListDocuments";
        treeListDocuments.OptionsView.ShowColumns = false;
        treeListDocuments.ReorderEnabled = false;
        treeListDocuments.SelectedNode = null;
        // 
        // treeListDocumentsColumn1
        // 
        resources.ApplyResources(treeListDocumentsColumn1, "treeListDocumentsColumn1");
        treeListDocumentsColumn1.FieldName = "treeListColumn1";
        treeListDocumentsColumn1.Name = "treeListDocumentsColumn1";
        // 
        // treeListFileParams
        // 
        treeListFileParams.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListFileParams.Columns.AddRange(new TreeListColumn[] { treeListColumnFileParamName, treeListColumnFileParamEquation });
        resources.ApplyResources(treeListFileParams, "treeListFileParams");
        treeListFileParams.Name = "treeListFileParams";
        treeListFileParams.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
        // 
        // treeListColumnFileParamName
        // 
        resources.ApplyResources(treeListColumnFileParamName, "treeListColumnFileParamName");
        treeListColumnFileParamName.FieldName = "Name";
        treeListColumnFileParamName.Name = "treeListColumnFileParamName";
        // 
        // treeListColumnFileParamEquation
        // 
        resources.ApplyResources(treeListColumnFileParamEquation, "treeListColumnFileParamEquation");
        treeListColumnFileParamEquation.FieldName = "Equation";
        treeListColumnFileParamEquation.Name = "treeListColumnFileParamEquation";
        // 
        // TabFiles
        // 
        TabFiles.Controls.Add(treeListFilesList);
        resources.ApplyResources(TabFiles, "TabFiles");
        TabFiles.Name = "TabFiles";
        // 
        // treeListFilesList
        // 
        treeListFilesList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListFilesList.Columns.AddRange(new TreeListColumn[] { treeListFilesListColumnName });
        resources.ApplyResources(treeListFilesList, "treeListFilesList");
        treeListFilesList.ItemHeightIsSetFromFont = false;
        treeListFilesList.Name = "treeListFilesList";
        treeListFilesList.ReorderEnabled = false;
        treeListFilesList.SelectedNode = null;
        // 
        // treeListFilesListColumnName
        // 
        resources.ApplyResources(treeListFilesListColumnName, "treeListFilesListColumnName");
        treeListFilesListColumnName.FieldName = "Name";
        treeListFilesListColumnName.Name = "treeListFilesListColumnName";
        // 
        // TabOptions2
        // 
        resources.ApplyResources(TabOptions2, "TabOptions2");
        TabOptions2.Controls.Add(m_optionsLayoutPanel);
        TabOptions2.Name = "TabOptions2";
        // 
        // m_optionsLayoutPanel
        // 
        resources.ApplyResources(m_optionsLayoutPanel, "m_optionsLayoutPanel");
        m_optionsLayoutPanel.Controls.Add(groupControl_Options_ParamCaptureSyntax, 1, 1);
        m_optionsLayoutPanel.Controls.Add(groupControl_Options_RuleBehavior, 0, 0);
        m_optionsLayoutPanel.Controls.Add(groupControl_Options_DocBehavior, 0, 1);
        m_optionsLayoutPanel.Controls.Add(groupControl_Options_SyntaxColor, 1, 0);
        m_optionsLayoutPanel.Controls.Add(groupControl_Options_Icons, 2, 0);
        m_optionsLayoutPanel.Name = "m_optionsLayoutPanel";
        // 
        // groupControl_Options_ParamCaptureSyntax
        // 
        resources.ApplyResources(groupControl_Options_ParamCaptureSyntax, "groupControl_Options_ParamCaptureSyntax");
        groupControl_Options_ParamCaptureSyntax.Controls.Add(tableLayoutPanel_Options_Sub4);
        groupControl_Options_ParamCaptureSyntax.Name = "groupControl_Options_ParamCaptureSyntax";
        // 
        // tableLayoutPanel_Options_Sub4
        // 
        resources.ApplyResources(tableLayoutPanel_Options_Sub4, "tableLayoutPanel_Options_Sub4");
        tableLayoutPanel_Options_Sub4.Controls.Add(CheckBoxCaptureDynaCompo, 0, 0);
        tableLayoutPanel_Options_Sub4.Name = "tableLayoutPanel_Options_Sub4";
        // 
        // CheckBoxCaptureDynaCompo
        // 
        resources.ApplyResources(CheckBoxCaptureDynaCompo, "CheckBoxCaptureDynaCompo");
        CheckBoxCaptureDynaCompo.Name = "CheckBoxCaptureDynaCompo";
        CheckBoxCaptureDynaCompo.Properties.AutoWidth = true;
        CheckBoxCaptureDynaCompo.Properties.Caption = resources.GetString("CheckBoxCaptureDynaCompo.Properties.Caption");
        // 
        // groupControl_Options_RuleBehavior
        // 
        resources.ApplyResources(groupControl_Options_RuleBehavior, "groupControl_Options_RuleBehavior");
        groupControl_Options_RuleBehavior.Controls.Add(tableLayoutPanel_Options_Sub1);
        groupControl_Options_RuleBehavior.Name = "groupControl_Options_RuleBehavior";
        HelpProvider1.SetShowHelp(groupControl_Options_RuleBehavior, (bool)resources.GetObject("groupControl_Options_RuleBehavior.ShowHelp"));
        // 
        // tableLayoutPanel_Options_Sub1
        // 
        resources.ApplyResources(tableLayoutPanel_Options_Sub1, "tableLayoutPanel_Options_Sub1");
        tableLayoutPanel_Options_Sub1.Controls.Add(CheckBoxSuppressed, 0, 0);
        tableLayoutPanel_Options_Sub1.Controls.Add(CheckBoxStraightVB, 0, 4);
        tableLayoutPanel_Options_Sub1.Controls.Add(CheckBoxSilentOperation, 0, 1);
        tableLayoutPanel_Options_Sub1.Controls.Add(CheckBoxNotAutomatic, 0, 3);
        tableLayoutPanel_Options_Sub1.Controls.Add(CheckBoxFireOthersImmed, 0, 2);
        tableLayoutPanel_Options_Sub1.Name = "tableLayoutPanel_Options_Sub1";
        // 
        // CheckBoxSuppressed
        // 
        resources.ApplyResources(CheckBoxSuppressed, "CheckBoxSuppressed");
        CheckBoxSuppressed.Name = "CheckBoxSuppressed";
        CheckBoxSuppressed.Properties.AutoWidth = true;
        CheckBoxSuppressed.Properties.Caption = resources.GetString("CheckBoxSuppressed.Properties.Caption");
        // 
        // CheckBoxStraightVB
        // 
        resources.ApplyResources(CheckBoxStraightVB, "CheckBoxStraightVB");
        CheckBoxStraightVB.Name = "CheckBoxStraightVB";
        CheckBoxStraightVB.Properties.AutoWidth = true;
        CheckBoxStraightVB.Properties.Caption = resources.GetString("CheckBoxStraightVB.Properties.Caption");
        // 
        // CheckBoxSilentOperation
        // 
        resources.ApplyResources(CheckBoxSilentOperation, "CheckBoxSilentOperation");
        CheckBoxSilentOperation.Name = "CheckBoxSilentOperation";
        CheckBoxSilentOperation.Properties.AutoWidth = true;
        CheckBoxSilentOperation.Properties.Caption = resources.GetString("CheckBoxSilentOperation.Properties.Caption");
        // 
        // CheckBoxNotAutomatic
        // 
        resources.ApplyResources(CheckBoxNotAutomatic, "CheckBoxNotAutomatic");
        CheckBoxNotAutomatic.Name = "CheckBoxNotAutomatic";
        CheckBoxNotAutomatic.Properties.AutoWidth = true;
        CheckBoxNotAutomatic.Properties.Caption = resources.GetString("CheckBoxNotAutomatic.Properties.Caption");
        // 
        // CheckBoxFireOthersImmed
        // 
        CheckBoxFireOthersImmed.AutoSizeInLayoutControl = true;
        resources.ApplyResources(CheckBoxFireOthersImmed, "CheckBoxFireOthersImmed");
        CheckBoxFireOthersImmed.Name = "CheckBoxFireOthersImmed";
        CheckBoxFireOthersImmed.Properties.Appearance.Options.UseFont = true;
        CheckBoxFireOthersImmed.Properties.AutoWidth = true;
        CheckBoxFireOthersImmed.Properties.Caption = resources.GetString("CheckBoxFireOthersImmed.Properties.Caption");
        // 
        // groupControl_Options_DocBehavior
        // 
        resources.ApplyResources(groupControl_Options_DocBehavior, "groupControl_Options_DocBehavior");
        groupControl_Options_DocBehavior.Controls.Add(tableLayoutPanel_Options_Sub3);
        groupControl_Options_DocBehavior.Name = "groupControl_Options_DocBehavior";
        // 
        // tableLayoutPanel_Options_Sub3
        // 
        resources.ApplyResources(tableLayoutPanel_Options_Sub3, "tableLayoutPanel_Options_Sub3");
        tableLayoutPanel_Options_Sub3.Controls.Add(CheckBoxLegacyRuleRunningOrder, 0, 0);
        tableLayoutPanel_Options_Sub3.Name = "tableLayoutPanel_Options_Sub3";
        // 
        // CheckBoxLegacyRuleRunningOrder
        // 
        CheckBoxLegacyRuleRunningOrder.AutoSizeInLayoutControl = true;
        resources.ApplyResources(CheckBoxLegacyRuleRunningOrder, "CheckBoxLegacyRuleRunningOrder");
        CheckBoxLegacyRuleRunningOrder.Name = "CheckBoxLegacyRuleRunningOrder";
        CheckBoxLegacyRuleRunningOrder.Properties.AutoWidth = true;
        CheckBoxLegacyRuleRunningOrder.Properties.Caption = resources.GetString("CheckBoxLegacyRuleRunningOrder.Properties.Caption");
        CheckBoxLegacyRuleRunningOrder.CheckedChanged += LegacyRuleRunningOrderCheckChanged;
        // 
        // groupControl_Options_SyntaxColor
        // 
        resources.ApplyResources(groupControl_Options_SyntaxColor, "groupControl_Options_SyntaxColor");
        groupControl_Options_SyntaxColor.Controls.Add(tableLayoutPanel_Options_Sub2);
        groupControl_Options_SyntaxColor.Name = "groupControl_Options_SyntaxColor";
        // 
        // tableLayoutPanel_Options_Sub2
        // 
        resources.ApplyResources(tableLayoutPanel_Options_Sub2, "tableLayoutPanel_Options_Sub2");
        tableLayoutPanel_Options_Sub2.Controls.Add(labelSyntaxColoring, 0, 0);
        tableLayoutPanel_Options_Sub2.Controls.Add(cbSyntaxColor, 0, 1);
        tableLayoutPanel_Options_Sub2.Controls.Add(selectFontButton, 0, 2);
        tableLayoutPanel_Options_Sub2.Name = "tableLayoutPanel_Options_Sub2";
        // 
        // labelSyntaxColoring
        // 
        resources.ApplyResources(labelSyntaxColoring, "labelSyntaxColoring");
        labelSyntaxColoring.Name = "labelSyntaxColoring";
        // 
        // cbSyntaxColor
        // 
        resources.ApplyResources(cbSyntaxColor, "cbSyntaxColor");
        cbSyntaxColor.Name = "cbSyntaxColor";
        cbSyntaxColor.Properties.Items.AddRange(new object[] { resources.GetString("cbSyntaxColor.Properties.Items"), resources.GetString("cbSyntaxColor.Properties.Items1"), resources.GetString("cbSyntaxColor.Properties.Items2"), resources.GetString("cbSyntaxColor.Properties.Items3"), resources.GetString("cbSyntaxColor.Properties.Items4"), resources.GetString("cbSyntaxColor.Properties.Items5") });
        cbSyntaxColor.SelectedIndexChanged += cbSyntaxColor_SelectedIndexChanged;
        // 
        // selectFontButton
        // 
        resources.ApplyResources(selectFontButton, "selectFontButton");
        selectFontButton.Name = "selectFontButton";
        selectFontButton.Click += selectFontButton_Click;
        // 
        // groupControl_Options_Icons
        // 
        resources.ApplyResources(groupControl_Options_Icons, "groupControl_Options_Icons");
        groupControl_Options_Icons.Controls.Add(fourIconControl1);
        groupControl_Options_Icons.Name = "groupControl_Options_Icons";
        m_optionsLayoutPanel.SetRowSpan(groupControl_Options_Icons, 2);
        // 
        // fourIconControl1
        // 
        resources.ApplyResources(fourIconControl1, "fourIconControl1");
        fourIconControl1.IconChangeNotify = null;
        fourIconControl1.Name = "fourIconControl1";
        fourIconControl1.TargetItemFilename = "";
        // 
        // TabSearch
        // 
        resources.ApplyResources(TabSearch, "TabSearch");
        TabSearch.Controls.Add(TableLayoutPanelSearchTab);
        TabSearch.Name = "TabSearch";
        // 
        // TableLayoutPanelSearchTab
        // 
        resources.ApplyResources(TableLayoutPanelSearchTab, "TableLayoutPanelSearchTab");
        TableLayoutPanelSearchTab.Controls.Add(tableLayoutPanelFindButtons, 0, 3);
        TableLayoutPanelSearchTab.Controls.Add(TextBoxFind, 0, 1);
        TableLayoutPanelSearchTab.Controls.Add(labelFindWhat, 0, 0);
        TableLayoutPanelSearchTab.Controls.Add(radioGroupReplace, 1, 2);
        TableLayoutPanelSearchTab.Controls.Add(TextBoxReplace, 1, 1);
        TableLayoutPanelSearchTab.Controls.Add(labelReplaceWith, 1, 0);
        TableLayoutPanelSearchTab.Controls.Add(tableLayoutPanelReplaceButtons, 1, 3);
        TableLayoutPanelSearchTab.Controls.Add(tableLayoutPanelMatchCheckboxes, 0, 2);
        TableLayoutPanelSearchTab.Name = "TableLayoutPanelSearchTab";
        // 
        // tableLayoutPanelFindButtons
        // 
        resources.ApplyResources(tableLayoutPanelFindButtons, "tableLayoutPanelFindButtons");
        tableLayoutPanelFindButtons.Controls.Add(ButtonFindPrevious, 0, 0);
        tableLayoutPanelFindButtons.Controls.Add(ButtonFindNext, 1, 0);
        tableLayoutPanelFindButtons.Name = "tableLayoutPanelFindButtons";
        HelpProvider1.SetShowHelp(tableLayoutPanelFindButtons, (bool)resources.GetObject("tableLayoutPanelFindButtons.ShowHelp"));
        // 
        // ButtonFindPrevious
        // 
        resources.ApplyResources(ButtonFindPrevious, "ButtonFindPrevious");
        ButtonFindPrevious.Name = "ButtonFindPrevious";
        HelpProvider1.SetShowHelp(ButtonFindPrevious, (bool)resources.GetObject("ButtonFindPrevious.ShowHelp"));
        // 
        // ButtonFindNext
        // 
        resources.ApplyResources(ButtonFindNext, "ButtonFindNext");
        ButtonFindNext.Name = "ButtonFindNext";
        HelpProvider1.SetShowHelp(ButtonFindNext, (bool)resources.GetObject("ButtonFindNext.ShowHelp"));
        // 
        // TextBoxFind
        // 
        resources.ApplyResources(TextBoxFind, "TextBoxFind");
        TextBoxFind.Name = "TextBoxFind";
        // 
        // labelFindWhat
        // 
        resources.ApplyResources(labelFindWhat, "labelFindWhat");
        labelFindWhat.Name = "labelFindWhat";
        // 
        // radioGroupReplace
        // 
        radioGroupReplace.AutoSizeInLayoutControl = true;
        resources.ApplyResources(radioGroupReplace, "radioGroupReplace");
        radioGroupReplace.Name = "radioGroupReplace";
        radioGroupReplace.Properties.AllowMouseWheel = false;
        radioGroupReplace.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        radioGroupReplace.Properties.Columns = 1;
        resources.ApplyResources(radioGroupItem1, "radioGroupItem1");
        radioGroupItem1.Value = null;
        resources.ApplyResources(radioGroupItem2, "radioGroupItem2");
        radioGroupItem2.Value = null;
        radioGroupReplace.Properties.Items.AddRange(new RadioGroupItem[] { radioGroupItem1, radioGroupItem2 });
        radioGroupReplace.Properties.ItemsLayout = RadioGroupItemsLayout.Flow;
        radioGroupReplace.Properties.ItemVertAlignment = RadioItemVertAlignment.Top;
        // 
        // TextBoxReplace
        // 
        resources.ApplyResources(TextBoxReplace, "TextBoxReplace");
        TextBoxReplace.Name = "TextBoxReplace";
        // 
        // labelReplaceWith
        // 
        resources.ApplyResources(labelReplaceWith, "labelReplaceWith");
        labelReplaceWith.Name = "labelReplaceWith";
        // 
        // tableLayoutPanelReplaceButtons
        // 
        resources.ApplyResources(tableLayoutPanelReplaceButtons, "tableLayoutPanelReplaceButtons");
        tableLayoutPanelReplaceButtons.Controls.Add(ButtonReplace, 0, 0);
        tableLayoutPanelReplaceButtons.Controls.Add(ButtonReplaceAll, 1, 0);
        tableLayoutPanelReplaceButtons.Name = "tableLayoutPanelReplaceButtons";
        HelpProvider1.SetShowHelp(tableLayoutPanelReplaceButtons, (bool)resources.GetObject("tableLayoutPanelReplaceButtons.ShowHelp"));
        // 
        // ButtonReplace
        // 
        resources.ApplyResources(ButtonReplace, "ButtonReplace");
        ButtonReplace.Name = "ButtonReplace";
        HelpProvider1.SetShowHelp(ButtonReplace, (bool)resources.GetObject("ButtonReplace.ShowHelp"));
        // 
        // ButtonReplaceAll
        // 
        resources.ApplyResources(ButtonReplaceAll, "ButtonReplaceAll");
        ButtonReplaceAll.Name = "ButtonReplaceAll";
        HelpProvider1.SetShowHelp(ButtonReplaceAll, (bool)resources.GetObject("ButtonReplaceAll.ShowHelp"));
        // 
        // tableLayoutPanelMatchCheckboxes
        // 
        resources.ApplyResources(tableLayoutPanelMatchCheckboxes, "tableLayoutPanelMatchCheckboxes");
        tableLayoutPanelMatchCheckboxes.Controls.Add(CheckBoxWholeWord, 0, 1);
        tableLayoutPanelMatchCheckboxes.Controls.Add(CheckBoxMatchCase, 0, 0);
        tableLayoutPanelMatchCheckboxes.Name = "tableLayoutPanelMatchCheckboxes";
        // 
        // CheckBoxWholeWord
        // 
        resources.ApplyResources(CheckBoxWholeWord, "CheckBoxWholeWord");
        CheckBoxWholeWord.Name = "CheckBoxWholeWord";
        CheckBoxWholeWord.Properties.AutoWidth = true;
        CheckBoxWholeWord.Properties.Caption = resources.GetString("CheckBoxWholeWord.Properties.Caption");
        // 
        // CheckBoxMatchCase
        // 
        resources.ApplyResources(CheckBoxMatchCase, "CheckBoxMatchCase");
        CheckBoxMatchCase.Name = "CheckBoxMatchCase";
        CheckBoxMatchCase.Properties.AutoWidth = true;
        CheckBoxMatchCase.Properties.Caption = resources.GetString("CheckBoxMatchCase.Properties.Caption");
        // 
        // TabWizards
        // 
        TabWizards.Appearance.PageClient.BackColor = (Color)resources.GetObject("TabWizards.Appearance.PageClient.BackColor");
        TabWizards.Appearance.PageClient.Options.UseBackColor = true;
        resources.ApplyResources(TabWizards, "TabWizards");
        TabWizards.Controls.Add(tableLayoutPanelWizardsTab);
        TabWizards.Name = "TabWizards";
        // 
        // tableLayoutPanelWizardsTab
        // 
        resources.ApplyResources(tableLayoutPanelWizardsTab, "tableLayoutPanelWizardsTab");
        tableLayoutPanelWizardsTab.Controls.Add(ButtonParamLimits, 0, 3);
        tableLayoutPanelWizardsTab.Controls.Add(ButtonRuleForDialog, 0, 0);
        tableLayoutPanelWizardsTab.Controls.Add(ButtonCaptureView, 0, 1);
        tableLayoutPanelWizardsTab.Controls.Add(ButtonMessageBox, 0, 2);
        tableLayoutPanelWizardsTab.Name = "tableLayoutPanelWizardsTab";
        // 
        // ButtonParamLimits
        // 
        resources.ApplyResources(ButtonParamLimits, "ButtonParamLimits");
        ButtonParamLimits.Name = "ButtonParamLimits";
        // 
        // ButtonRuleForDialog
        // 
        resources.ApplyResources(ButtonRuleForDialog, "ButtonRuleForDialog");
        ButtonRuleForDialog.Name = "ButtonRuleForDialog";
        // 
        // ButtonCaptureView
        // 
        resources.ApplyResources(ButtonCaptureView, "ButtonCaptureView");
        ButtonCaptureView.Name = "ButtonCaptureView";
        // 
        // ButtonMessageBox
        // 
        resources.ApplyResources(ButtonMessageBox, "ButtonMessageBox");
        ButtonMessageBox.Name = "ButtonMessageBox";
        // 
        // TabPageErrors
        // 
        TabPageErrors.Controls.Add(treeListCompileErrors);
        resources.ApplyResources(TabPageErrors, "TabPageErrors");
        TabPageErrors.Name = "TabPageErrors";
        // 
        // treeListCompileErrors
        // 
        treeListCompileErrors.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListCompileErrors.Columns.AddRange(new TreeListColumn[] { treeListColumnErrors });
        resources.ApplyResources(treeListCompileErrors, "treeListCompileErrors");
        treeListCompileErrors.Name = "treeListCompileErrors";
        // 
        // treeListColumnErrors
        // 
        resources.ApplyResources(treeListColumnErrors, "treeListColumnErrors");
        treeListColumnErrors.FieldName = "Message";
        treeListColumnErrors.Name = "treeListColumnErrors";
        // 
        // TabPageWarnings
        // 
        TabPageWarnings.Controls.Add(treeListCompileWarnings);
        resources.ApplyResources(TabPageWarnings, "TabPageWarnings");
        TabPageWarnings.Name = "TabPageWarnings";
        // 
        // treeListCompileWarnings
        // 
        treeListCompileWarnings.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        treeListCompileWarnings.Columns.AddRange(new TreeListColumn[] { treeListColumnWarnings });
        resources.ApplyResources(treeListCompileWarnings, "treeListCompileWarnings");
        treeListCompileWarnings.Name = "treeListCompileWarnings";
        // 
        // treeListColumnWarnings
        // 
        resources.ApplyResources(treeListColumnWarnings, "treeListColumnWarnings");
        treeListColumnWarnings.FieldName = "Message";
        treeListColumnWarnings.Name = "treeListColumnWarnings";
        // 
        // panelControl_RuleTextBox
        // 
        panelControl_RuleTextBox.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
        panelControl_RuleTextBox.Controls.Add(RuleTextBox);
        resources.ApplyResources(panelControl_RuleTextBox, "panelControl_RuleTextBox");
        panelControl_RuleTextBox.Name = "panelControl_RuleTextBox";
        // 
        // RuleTextBox
        // 
        RuleTextBox.ContextMenuStrip = ContextMenuStrip1;
        resources.ApplyResources(RuleTextBox, "RuleTextBox");
        RuleTextBox.DocumentTitle = "Printed by Actipro Software SyntaxEditor";
        RuleTextBox.Name = "RuleTextBox";
        // 
        // ContextMenuStrip1
        // 
        ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { outliningToolStripMenuItem, headerStatementsToolStripMenuItem, MathFunctionsToolStripMenuItem, CutToolStripMenuItem, CopyToolStripMenuItem, PasteToolStripMenuItem, UndoToolStripMenuItem, RedoToolStripMenuItem, CommentOutToolStripMenuItem, UncommentToolStripMenuItem, LeftIndentToolStripMenuItem, RightIndentToolStripMenuItem, formatDocumentToolStripMenuItem, formatSelectionToolStripMenuItem, SaveSelectedToolStripMenuItem, ImportTextToolStripMenuItem, CaptureSnippetToolStripMenuItem });
        ContextMenuStrip1.Name = "ContextMenuStrip1";
        ContextMenuStrip1.ShowItemToolTips = false;
        resources.ApplyResources(ContextMenuStrip1, "ContextMenuStrip1");
        // 
        // outliningToolStripMenuItem
        // 
        outliningToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { toggleOutliningExpansionToolStripMenuItem, toggleAllOutliningToolStripMenuItem, stopOutliningToolStripMenuItem, collapseToDefinitionsToolStripMenuItem, startToolStripMenuItem });
        outliningToolStripMenuItem.Name = "outliningToolStripMenuItem";
        resources.ApplyResources(outliningToolStripMenuItem, "outliningToolStripMenuItem");
        // 
        // toggleOutliningExpansionToolStripMenuItem
        // 
        toggleOutliningExpansionToolStripMenuItem.Name = "toggleOutliningExpansionToolStripMenuItem";
        resources.ApplyResources(toggleOutliningExpansionToolStripMenuItem, "toggleOutliningExpansionToolStripMenuItem");
        toggleOutliningExpansionToolStripMenuItem.Click += toggleOutliningExpansionToolStripMenuItem_Click;
        // 
        // toggleAllOutliningToolStripMenuItem
        // 
        toggleAllOutliningToolStripMenuItem.Name = "toggleAllOutliningToolStripMenuItem";
        resources.ApplyResources(toggleAllOutliningToolStripMenuItem, "toggleAllOutliningToolStripMenuItem");
        toggleAllOutliningToolStripMenuItem.Click += toggleAllOutliningToolStripMenuItem_Click;
        // 
        // stopOutliningToolStripMenuItem
        // 
        stopOutliningToolStripMenuItem.Name = "stopOutliningToolStripMenuItem";
        resources.ApplyResources(stopOutliningToolStripMenuItem, "stopOutliningToolStripMenuItem");
        stopOutliningToolStripMenuItem.Click += stopOutliningToolStripMenuItem_Click;
        // 
        // collapseToDefinitionsToolStripMenuItem
        // 
        collapseToDefinitionsToolStripMenuItem.Name = "collapseToDefinitionsToolStripMenuItem";
        resources.ApplyResources(collapseToDefinitionsToolStripMenuItem, "collapseToDefinitionsToolStripMenuItem");
        collapseToDefinitionsToolStripMenuItem.Click += collapseToDefinitionsToolStripMenuItem_Click;
        // 
        // startToolStripMenuItem
        // 
        startToolStripMenuItem.Name = "startToolStripMenuItem";
        resources.ApplyResources(startToolStripMenuItem, "startToolStripMenuItem");
        startToolStripMenuItem.Click += startToolStripMenuItem_Click;
        // 
        // headerStatementsToolStripMenuItem
        // 
        headerStatementsToolStripMenuItem.Name = "headerStatementsToolStripMenuItem";
        resources.ApplyResources(headerStatementsToolStripMenuItem, "headerStatementsToolStripMenuItem");
        // 
        // MathFunctionsToolStripMenuItem
        // 
        MathFunctionsToolStripMenuItem.Name = "MathFunctionsToolStripMenuItem";
        resources.ApplyResources(MathFunctionsToolStripMenuItem, "MathFunctionsToolStripMenuItem");
        // 
        // CutToolStripMenuItem
        // 
        CutToolStripMenuItem.Name = "CutToolStripMenuItem";
        resources.ApplyResources(CutToolStripMenuItem, "CutToolStripMenuItem");
        // 
        // CopyToolStripMenuItem
        // 
        CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
        resources.ApplyResources(CopyToolStripMenuItem, "CopyToolStripMenuItem");
        // 
        // PasteToolStripMenuItem
        // 
        PasteToolStripMenuItem.Name = "PasteToolStripMenuItem";
        resources.ApplyResources(PasteToolStripMenuItem, "PasteToolStripMenuItem");
        // 
        // UndoToolStripMenuItem
        // 
        UndoToolStripMenuItem.Name = "UndoToolStripMenuItem";
        resources.ApplyResources(UndoToolStripMenuItem, "UndoToolStripMenuItem");
        // 
        // RedoToolStripMenuItem
        // 
        RedoToolStripMenuItem.Name = "RedoToolStripMenuItem";
        resources.ApplyResources(RedoToolStripMenuItem, "RedoToolStripMenuItem");
        // 
        // CommentOutToolStripMenuItem
        // 
        resources.ApplyResources(CommentOutToolStripMenuItem, "CommentOutToolStripMenuItem");
        CommentOutToolStripMenuItem.Name = "CommentOutToolStripMenuItem";
        // 
        // UncommentToolStripMenuItem
        // 
        resources.ApplyResources(UncommentToolStripMenuItem, "UncommentToolStripMenuItem");
        UncommentToolStripMenuItem.Name = "UncommentToolStripMenuItem";
        // 
        // LeftIndentToolStripMenuItem
        // 
        LeftIndentToolStripMenuItem.Name = "LeftIndentToolStripMenuItem";
        resources.ApplyResources(LeftIndentToolStripMenuItem, "LeftIndentToolStripMenuItem");
        // 
        // RightIndentToolStripMenuItem
        // 
        RightIndentToolStripMenuItem.Name = "RightIndentToolStripMenuItem";
        resources.ApplyResources(RightIndentToolStripMenuItem, "RightIndentToolStripMenuItem");
        // 
        // formatDocumentToolStripMenuItem
        // 
        formatDocumentToolStripMenuItem.Name = "formatDocumentToolStripMenuItem";
        resources.ApplyResources(formatDocumentToolStripMenuItem, "formatDocumentToolStripMenuItem");
        // 
        // formatSelectionToolStripMenuItem
        // 
        formatSelectionToolStripMenuItem.Name = "formatSelectionToolStripMenuItem";
        resources.ApplyResources(formatSelectionToolStripMenuItem, "formatSelectionToolStripMenuItem");
        // 
        // SaveSelectedToolStripMenuItem
        // 
        SaveSelectedToolStripMenuItem.Name = "SaveSelectedToolStripMenuItem";
        resources.ApplyResources(SaveSelectedToolStripMenuItem, "SaveSelectedToolStripMenuItem");
        // 
        // ImportTextToolStripMenuItem
        // 
        ImportTextToolStripMenuItem.Name = "ImportTextToolStripMenuItem";
        resources.ApplyResources(ImportTextToolStripMenuItem, "ImportTextToolStripMenuItem");
        // 
        // CaptureSnippetToolStripMenuItem
        // 
        CaptureSnippetToolStripMenuItem.Name = "CaptureSnippetToolStripMenuItem";
        resources.ApplyResources(CaptureSnippetToolStripMenuItem, "CaptureSnippetToolStripMenuItem");
        // 
        // Cancel_Button
        // 
        resources.ApplyResources(Cancel_Button, "Cancel_Button");
        Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Cancel_Button.Name = "Cancel_Button";
        // 
        // OK_Button
        // 
        resources.ApplyResources(OK_Button, "OK_Button");
        OK_Button.Name = "OK_Button";
        // 
        // m_buttonAreaPanel
        // 
        resources.ApplyResources(m_buttonAreaPanel, "m_buttonAreaPanel");
        m_buttonAreaPanel.Controls.Add(Save_Button, 1, 0);
        m_buttonAreaPanel.Controls.Add(Cancel_Button, 3, 0);
        m_buttonAreaPanel.Controls.Add(OK_Button, 2, 0);
        m_buttonAreaPanel.Controls.Add(logLevelControls, 0, 0);
        m_buttonAreaPanel.Name = "m_buttonAreaPanel";
        // 
        // Save_Button
        // 
        resources.ApplyResources(Save_Button, "Save_Button");
        Save_Button.Name = "Save_Button";
        Save_Button.Click += OnSaveButtonClicked;
        // 
        // logLevelControls
        // 
        resources.ApplyResources(logLevelControls, "logLevelControls");
        logLevelControls.Name = "logLevelControls";
        // 
        // SnippetsTabControl1
        // 
        resources.ApplyResources(SnippetsTabControl1, "SnippetsTabControl1");
        SnippetsTabControl1.Name = "SnippetsTabControl1";
        SnippetsTabControl1.SelectedTabPage = SnippetsSystemTabPage;
        SnippetsTabControl1.TabPages.AddRange(new XtraTabPage[] { SnippetsSystemTabPage, SnippetsCustomTabPage });
        ToolTip1.SetToolTip(SnippetsTabControl1, resources.GetString("SnippetsTabControl1.ToolTip"));
        // 
        // SnippetsSystemTabPage
        // 
        SnippetsSystemTabPage.Controls.Add(m_systemSnippetsControl);
        resources.ApplyResources(SnippetsSystemTabPage, "SnippetsSystemTabPage");
        SnippetsSystemTabPage.Name = "SnippetsSystemTabPage";
        // 
        // m_systemSnippetsControl
        // 
        resources.ApplyResources(m_systemSnippetsControl, "m_systemSnippetsControl");
        m_systemSnippetsControl.Name = "m_systemSnippetsControl";
        // 
        // SnippetsCustomTabPage
        // 
        SnippetsCustomTabPage.Controls.Add(m_customSnippetsControl);
        resources.ApplyResources(SnippetsCustomTabPage, "SnippetsCustomTabPage");
        SnippetsCustomTabPage.Name = "SnippetsCustomTabPage";
        // 
        // m_customSnippetsControl
        // 
        resources.ApplyResources(m_customSnippetsControl, "m_customSnippetsControl");
        m_customSnippetsControl.Name = "m_customSnippetsControl";
        // 
        // ToolTip1
        // 
        ToolTip1.AutoPopDelay = 25000;
        ToolTip1.InitialDelay = 500;
        ToolTip1.ReshowDelay = 100;
        // 
        // dockManager1
        // 
        dockManager1.Controller = barAndDockingController1;
        dockManager1.Form = this;
        dockManager1.RootPanels.AddRange(new DockPanel[] { snippetsDockPanel });
        dockManager1.SerializationOptions.RestoreDockPanelsText = false;
        dockManager1.TopZIndexControls.AddRange(new string[] { "DevExpress.XtraBars.BarDockControl", "System.Windows.Forms.StatusBar", "DevExpress.XtraBars.Ribbon.RibbonStatusBar", "DevExpress.XtraBars.Ribbon.RibbonControl" });
        dockManager1.Sizing += dockManager1_Sizing;
        // 
        // barAndDockingController1
        // 
        barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
        // 
        // snippetsDockPanel
        // 
        snippetsDockPanel.Controls.Add(dockPanel1_Container);
        snippetsDockPanel.Dock = DockingStyle.Left;
        resources.ApplyResources(snippetsDockPanel, "snippetsDockPanel");
        snippetsDockPanel.ID = new global::System.Guid("7a7f62db-8a66-4b47-872f-083137c77ca8");
        snippetsDockPanel.Name = "snippetsDockPanel";
        snippetsDockPanel.Options.AllowDockBottom = false;
        snippetsDockPanel.Options.AllowDockFill = false;
        snippetsDockPanel.Options.AllowDockTop = false;
        snippetsDockPanel.Options.ShowCloseButton = false;
        snippetsDockPanel.Options.ShowMaximizeButton = false;
        snippetsDockPanel.OriginalSize = new Size(182, 372);
        // 
        // dockPanel1_Container
        // 
        dockPanel1_Container.Controls.Add(SnippetsTabControl1);
        resources.ApplyResources(dockPanel1_Container, "dockPanel1_Container");
        dockPanel1_Container.Name = "dockPanel1_Container";
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Dpi;
        CancelButton = Cancel_Button;
        Controls.Add(SplitContainerBase);
        Controls.Add(m_buttonAreaPanel);
        Controls.Add(snippetsDockPanel);
        HelpButton = true;
        IconOptions.Icon = (Icon)resources.GetObject("EditRuleDialog.IconOptions.Icon");
        LookAndFeel.SkinName = "inventor light theme";
        LookAndFeel.UseDefaultLookAndFeel = false;
        MinimizeBox = false;
        Name = "EditRuleDialog";
        ShowInTaskbar = false;
        SplitContainerBase.Panel1.ResumeLayout(false);
        SplitContainerBase.Panel2.ResumeLayout(false);
        ((ISupportInitialize)SplitContainerBase).EndInit();
        SplitContainerBase.ResumeLayout(false);
        ((ISupportInitialize)TabControl1).EndInit();
        TabControl1.ResumeLayout(false);
        TabComponents.ResumeLayout(false);
        SplitContainerModelTab.Panel1.ResumeLayout(false);
        SplitContainerModelTab.Panel2.ResumeLayout(false);
        ((ISupportInitialize)SplitContainerModelTab).EndInit();
        SplitContainerModelTab.ResumeLayout(false);
        ((ISupportInitialize)treeListComponents).EndInit();
        ((ISupportInitialize)TabControlForCompos).EndInit();
        TabControlForCompos.ResumeLayout(false);
        TabPageCompoParams.ResumeLayout(false);
        ((ISupportInitialize)treeListCompoParams).EndInit();
        TabPageCompoNames.ResumeLayout(false);
        TableLayoutCompoNames.ResumeLayout(false);
        TableLayoutCompoNames.PerformLayout();
        ((ISupportInitialize)treeListComponentNames).EndInit();
        TabParameters.ResumeLayout(false);
        SplitContainerFileTreeTab.Panel1.ResumeLayout(false);
        SplitContainerFileTreeTab.Panel2.ResumeLayout(false);
        ((ISupportInitialize)SplitContainerFileTreeTab).EndInit();
        SplitContainerFileTreeTab.ResumeLayout(false);
        ((ISupportInitialize)treeListDocuments).EndInit();
        ((ISupportInitialize)treeListFileParams).EndInit();
        TabFiles.ResumeLayout(false);
        ((ISupportInitialize)treeListFilesList).EndInit();
        TabOptions2.ResumeLayout(false);
        TabOptions2.PerformLayout();
        m_optionsLayoutPanel.ResumeLayout(false);
        m_optionsLayoutPanel.PerformLayout();
        ((ISupportInitialize)groupControl_Options_ParamCaptureSyntax).EndInit();
        groupControl_Options_ParamCaptureSyntax.ResumeLayout(false);
        groupControl_Options_ParamCaptureSyntax.PerformLayout();
        tableLayoutPanel_Options_Sub4.ResumeLayout(false);
        tableLayoutPanel_Options_Sub4.PerformLayout();
        ((ISupportInitialize)CheckBoxCaptureDynaCompo.Properties).EndInit();
        ((ISupportInitialize)groupControl_Options_RuleBehavior).EndInit();
        groupControl_Options_RuleBehavior.ResumeLayout(false);
        groupControl_Options_RuleBehavior.PerformLayout();
        tableLayoutPanel_Options_Sub1.ResumeLayout(false);
        tableLayoutPanel_Options_Sub1.PerformLayout();
        ((ISupportInitialize)CheckBoxSuppressed.Properties).EndInit();
        ((ISupportInitialize)CheckBoxStraightVB.Properties).EndInit();
        ((ISupportInitialize)CheckBoxSilentOperation.Properties).EndInit();
        ((ISupportInitialize)CheckBoxNotAutomatic.Properties).EndInit();
        ((ISupportInitialize)CheckBoxFireOthersImmed.Properties).EndInit();
        ((ISupportInitialize)groupControl_Options_DocBehavior).EndInit();
        groupControl_Options_DocBehavior.ResumeLayout(false);
        groupControl_Options_DocBehavior.PerformLayout();
        tableLayoutPanel_Options_Sub3.ResumeLayout(false);
        tableLayoutPanel_Options_Sub3.PerformLayout();
        ((ISupportInitialize)CheckBoxLegacyRuleRunningOrder.Properties).EndInit();
        ((ISupportInitialize)groupControl_Options_SyntaxColor).EndInit();
        groupControl_Options_SyntaxColor.ResumeLayout(false);
        groupControl_Options_SyntaxColor.PerformLayout();
        tableLayoutPanel_Options_Sub2.ResumeLayout(false);
        tableLayoutPanel_Options_Sub2.PerformLayout();
        ((ISupportInitialize)cbSyntaxColor.Properties).EndInit();
        ((ISupportInitialize)groupControl_Options_Icons).EndInit();
        groupControl_Options_Icons.ResumeLayout(false);
        groupControl_Options_Icons.PerformLayout();
        TabSearch.ResumeLayout(false);
        TableLayoutPanelSearchTab.ResumeLayout(false);
        TableLayoutPanelSearchTab.PerformLayout();
        tableLayoutPanelFindButtons.ResumeLayout(false);
        tableLayoutPanelFindButtons.PerformLayout();
        ((ISupportInitialize)TextBoxFind.Properties).EndInit();
        ((ISupportInitialize)radioGroupReplace.Properties).EndInit();
        ((ISupportInitialize)TextBoxReplace.Properties).EndInit();
        tableLayoutPanelReplaceButtons.ResumeLayout(false);
        tableLayoutPanelReplaceButtons.PerformLayout();
        tableLayoutPanelMatchCheckboxes.ResumeLayout(false);
        tableLayoutPanelMatchCheckboxes.PerformLayout();
        ((ISupportInitialize)CheckBoxWholeWord.Properties).EndInit();
        ((ISupportInitialize)CheckBoxMatchCase.Properties).EndInit();
        TabWizards.ResumeLayout(false);
        TabWizards.PerformLayout();
        tableLayoutPanelWizardsTab.ResumeLayout(false);
        tableLayoutPanelWizardsTab.PerformLayout();
        TabPageErrors.ResumeLayout(false);
        ((ISupportInitialize)treeListCompileErrors).EndInit();
        TabPageWarnings.ResumeLayout(false);
        ((ISupportInitialize)treeListCompileWarnings).EndInit();
        ((ISupportInitialize)panelControl_RuleTextBox).EndInit();
        panelControl_RuleTextBox.ResumeLayout(false);
        ContextMenuStrip1.ResumeLayout(false);
        m_buttonAreaPanel.ResumeLayout(false);
        m_buttonAreaPanel.PerformLayout();
        ((ISupportInitialize)SnippetsTabControl1).EndInit();
        SnippetsTabControl1.ResumeLayout(false);
        SnippetsSystemTabPage.ResumeLayout(false);
        SnippetsCustomTabPage.ResumeLayout(false);
        ((ISupportInitialize)dockManager1).EndInit();
        ((ISupportInitialize)barAndDockingController1).EndInit();
        snippetsDockPanel.ResumeLayout(false);
        dockPanel1_Container.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
