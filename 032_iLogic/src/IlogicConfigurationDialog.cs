using DevExpress.XtraEditors;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using iLogic.Controls;

namespace iLogic;

using global::Microsoft.VisualBasic.CompilerServices;

[DesignerGenerated()]
internal class IlogicConfigurationDialog : Autodesk.iLogic.CommonUI.UI.CommonModalDialog
{
    private iLogic.ConfigurationOptions.ShareableOptions importedOptions;
    private System.ComponentModel.IContainer components;

    internal IlogicConfigurationDialog() : base()
    {

        // This call is required by the designer.
        InitializeComponent();
        HelpProvider1.HelpNamespace = Autodesk.iLogic.Common.iLogicDirectories.HelpPath;
        HelpProvider1.SetHelpNavigator(this, HelpNavigator.TopicId);
        HelpProvider1.SetHelpKeyword(this, "iLogic_Configuration.htm");
        TheHelpButton.SupportLightThemeOnly();
        TheHelpButton.HelpTopic = "iLogic_Configuration.htm";
        ExtraButton.Text = My.Resources.Titles.Import;
        SecondExtraButton.Text = My.Resources.Titles.Export;
        logLevelControls.LogLevelComboLabel = My.Resources.StringsA1.LogLevelComboLabel_ShortForm;
        var (engineToUse, reason) = Autodesk.iLogic.Core.ExcelInterface.EngineChooser.GetEngineSelection();
        if (Autodesk.iLogic.Core.ExcelInterface.EngineChooser.LibreCalcRequestedAndAvailable)
        {
            excelEngineComboBox.Items.AddRange(new object[] { My.Resources.StringsA1.Internal + " (LibXL)", My.Resources.StringsA1.SpreadsheetEditor + " (LibreOffice)" });
        }
        else if (Autodesk.iLogic.Core.ExcelInterface.EngineChooser.ExcelCOMIsAvailable)
        {
            excelEngineComboBox.Items.AddRange(new object[] { My.Resources.StringsA1.Internal + " (LibXL)", My.Resources.StringsA1.SpreadsheetEditor + " (Microsoft Excel)" });
        }
        else
        {
            excelEngineComboBox.Items.AddRange(new object[] { My.Resources.StringsA1.Internal + " (LibXL)", My.Resources.StringsA1.SpreadsheetEditor });
        }
    }

    internal IntPtr OwnerDialog { get; set; } = default;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (OwnerDialog != default)
        {
            Autodesk.iLogic.Common.Utility.WinAPI.SetWindowOwner(Handle, OwnerDialog);
        }

        LoadConfigSettings();
    }

    protected override void OnOkButton()
    {
        SaveConfigSettings();
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        // CHECK FOR INITIALIZATION
        if (GroupBox1 is null)
        {
            return;
        }

        // ADJUST ALL GROUPBOX WIDTHS TO THE MAXIMUM
        List<GroupBox> boxes = new() { GroupBox1, GroupBox2, GroupBox3, loggingGroupBox, excelGroupBox };
        int maxWidth = boxes.Max(box => box.Width);
        foreach (GroupBox box in boxes)
        {
            if (box.Width < maxWidth)
            {
                box.Width = maxWidth;
            }
        }

        if (addinDirectoryBrowse_Button.Left < addinDirectoryTextBox.Right)
        {
            addinDirectoryBrowse_Button.Left = addinDirectoryTextBox.Right + 10; // 10px gap
        }

        ResizeExcelComboBox();
    }

    private void ResizeExcelComboBox()
    {
        // Calculate max width needed for items
        int maxWidth = 0;
        using (var graphics = excelEngineComboBox.CreateGraphics())
        {
            foreach (var item in excelEngineComboBox.Items)
            {
                var itemWidth = (int)graphics.MeasureString(item.ToString(), excelEngineComboBox.Font).Width;
                if (itemWidth > maxWidth)
                    maxWidth = itemWidth;
            }
        }

        // Add some padding for the dropdown arrow and borders
        var totalWidth = maxWidth + SystemInformation.VerticalScrollBarWidth + 10;
        excelEngineComboBox.Width = totalWidth;
    }

    private void LoadConfigSettings()
    {
        // Load the settings from file
        StandardAddInServer.Instance.ShareableOptionsManager.Load();
        var ShareableOptions = StandardAddInServer.Instance.ShareableOptionsManager.Options;
        LoadConfigSettings(ShareableOptions);
    }

    private void LoadConfigSettings(iLogic.ConfigurationOptions.ShareableOptions options)
    {

        // FIRST - Rule Directories
        ListView1.Items.Clear();
        foreach (var dir in options.ExternalRuleDirectories)
        {
            AddExternalRuleDirectoryItem(dir);
        }

        AdjustDirectoryListColumnWidths();
        ListViewItemsRenumber(ListView1);

        // SECOND - Default Extension
        ListBoxDefaultExtension.Items.Clear();
        ListBoxDefaultExtension.Items.Add(".iLogicVb");
        ListBoxDefaultExtension.Items.Add(".txt");
        ListBoxDefaultExtension.Items.Add(".vb");

        // check for empty or null
        if (!string.IsNullOrEmpty(options.ExternalRuleDefaultExtension) && ListBoxDefaultExtension.Items.Contains(options.ExternalRuleDefaultExtension))
        {
            ListBoxDefaultExtension.SelectedItem = options.ExternalRuleDefaultExtension;
        }
        else
        {
            ListBoxDefaultExtension.SelectedIndex = 0;
        }

        // THIRD - Addin Path
        addinDirectoryTextBox.Text = Autodesk.iLogic.Common.iLogicDirectories.GetExplicitAddinPath(options.AddinPath);

        // FOURTH - Excel Editing Engine
        var (engineToUse, reason) = Autodesk.iLogic.Core.ExcelInterface.EngineChooser.GetEngineSelection();
        if (engineToUse != options.ExcelEngine && reason == Autodesk.iLogic.Core.ExcelInterface.ReasonForEngine.NoReason)
        {
            engineToUse = options.ExcelEngine;
        }

        excelEngineComboBox.SelectedIndex = (engineToUse == Autodesk.iLogic.Interfaces.ExcelEngine.LibreCalc) ? 1 : 0;
        if (reason != Autodesk.iLogic.Core.ExcelInterface.ReasonForEngine.NoReason)
        {
            excelEngineComboBox.Enabled = false;
            var tooltext = Autodesk.iLogic.Core.ExcelInterface.EngineChooser.GetReasonMessage(reason);
            ToolTip1.SetToolTip(excelEngineComboBox, tooltext);
            ToolTip1.SetToolTip(excelGroupBox, tooltext);
            ToolTip1.SetToolTip(excelLabel, tooltext);
            ToolTip1.ShowAlways = true;
        }
    }

    private void UpdateOptionValuesFromDialog(iLogic.ConfigurationOptions.ShareableOptions options)
    {
        // FIRST - Rule Directories
        var ruleDirs = new List<string>();
        foreach (ListViewItem listItem in ListView1.Items)
        {
            var dir = listItem.SubItems[1].Text.Trim();
            if (!string.IsNullOrWhiteSpace(dir) && Directory.Exists(dir))
            {
                ruleDirs.Add(dir);
            }
        }

        options.ExternalRuleDirectories = ruleDirs;

        // SECOND - Default Extension
        if (ListBoxDefaultExtension.SelectedIndex >= 0)
        {
            options.ExternalRuleDefaultExtension = (string)ListBoxDefaultExtension.SelectedItem;
        }

        // THIRD Addin Path
        options.AddinPath = addinDirectoryTextBox.Text.Trim();

        // FOURTH - Excel Editing Engine
        if (excelEngineComboBox.Enabled) // If not enabled, user doesn't have a choice
        {
            options.ExcelEngine = (excelEngineComboBox.SelectedIndex == 1) ? Autodesk.iLogic.Interfaces.ExcelEngine.LibreCalc : Autodesk.iLogic.Interfaces.ExcelEngine.Default;
        }

        // FIFTH - ALSO, IF WE IMPORTED "ALL" SETTINGS, GRAB THEM NOW
        if (importedOptions is not null)
        {
            options.ExternalRuleFilenames = importedOptions.ExternalRuleFilenames;
            options.RuleSecurityInspectionEnabled = importedOptions.RuleSecurityInspectionEnabled;
            options.RulesOnEventsFilter = importedOptions.RulesOnEventsFilter;
        }
    }

    private void SaveConfigSettings()
    {
        // update the options
        var ShareableOptions = StandardAddInServer.Instance.ShareableOptionsManager.Options;
        UpdateOptionValuesFromDialog(ShareableOptions);

        // is there an addin dir change?
        if (Autodesk.iLogic.Common.iLogicDirectories.AddinPath != ShareableOptions.AddinPath)
        {
            // make the change official
            Autodesk.iLogic.Common.iLogicDirectories.AddinPath = ShareableOptions.AddinPath;
            // ensure the domain sees this change on startup
            StandardAddInServer.Instance.DomainManager.SetAddinPath(Autodesk.iLogic.Common.iLogicDirectories.AddinPath);
        }

        // save the config options
        StandardAddInServer.Instance.ShareableOptionsManager.Save();

        // fill the gui
        ExternalRules.ExternalRuleTree.Refresh();

        // fire event for any changes to external rule directories
        Autodesk.iLogic.Core.iLogicCentral.Instance.CommonSettings.OnExternalRuleDirsChanged();
    }

    private void AddDirectoryToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ButtonAdd_Click(sender, e);
    }

    private static string SelectFolderName()
    {
        // Get the folder Name from a dialog
        using (var folderDlg = new Ionic.Utils.FolderBrowserDialogEx())
        {
            folderDlg.Description = My.Resources.StringsA1.SelectExternalRulesFolder;
            SetFolderBrowserOptions(folderDlg);
            if (!string.IsNullOrEmpty(Properties.Settings.Default.ExternalRuleCurrentDir) && Directory.Exists(Properties.Settings.Default.ExternalRuleCurrentDir))
            {
                folderDlg.SelectedPath = Properties.Settings.Default.ExternalRuleCurrentDir;
            }

            if (folderDlg.ShowDialog() != DialogResult.OK)
            {
                return string.Empty;
            }
            // Validate the folder path
            return CheckDirectoryName(folderDlg.SelectedPath, new[] { "C:\\" }, My.Resources.StringsA1.ExternalRuleDirectoryCannotBeUsed);
        }
    }

    private static string CheckDirectoryName(string folderName, IEnumerable<string> excludedDirectories, string excludedDirectoriesMessage)
    {
        if (string.IsNullOrWhiteSpace(folderName))
        {
            return string.Empty;
        }

        // check for directory existing
        if (!Directory.Exists(folderName))
        {
            ShowDirectoryDoesNotExistMessage(folderName);
            return string.Empty;
        }

        if (excludedDirectories is not null && excludedDirectoriesMessage is not null && excludedDirectories.Contains(folderName, StringComparer.OrdinalIgnoreCase))
        {
            Autodesk.iLogic.CommonUI.UI.OurMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, excludedDirectoriesMessage, folderName), My.Resources.Titles.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return string.Empty;
        }

        return folderName;
    }

    private void RemoveToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // Don't do anything if no items are selected
        if (ListView1.SelectedItems.Count == 0)
        {
            return;
        }

        // Remove the item(s) - this is done in reverse so the indexes don't change on you)
        for (int index = ListView1.SelectedItems.Count - 1; index >= 0; index -= 1)
        {
            ListViewItem item = ListView1.SelectedItems[index];
            ListView1.Items.Remove(item);
        }

        // update numbers
        ListViewItemsRenumber(ListView1);
        AdjustDirectoryListColumnWidths();
    }

    private void AdjustDirectoryListColumnWidths()
    {
        ExternalRuleDirectoryColumn.Width = ListView1.ClientSize.Width - itemNumberColumn.Width;
    }

    private void ButtonMoveUp_Click(object sender, EventArgs e)
    {
        if (ListView1.SelectedItems.Count == 0)
        {
            return;
        }

        ListViewUtils.MoveListViewItem(ListView1, ListViewUtils.MoveDirection.Up);
        // update numbers
        ListViewItemsRenumber(ListView1);
    }

    private void ButtonMoveDown_Click(object sender, EventArgs e)
    {
        if (ListView1.SelectedItems.Count == 0)
        {
            return;
        }

        ListViewUtils.MoveListViewItem(ListView1, ListViewUtils.MoveDirection.Down);
        // update numbers
        ListViewItemsRenumber(ListView1);
    }

    private void ButtonAdd_Click(object sender, EventArgs e)
    {
        string folderName = SelectFolderName();
        if (!string.IsNullOrEmpty(folderName) &&
            // avoid adding duplicates
            !ListView1.Items.Cast<ListViewItem>().Where(item => Autodesk.iLogic.Common.Utility.PathUtilities.PathsAreEqual(folderName, item.SubItems[1].Text)).Any())
        {
            AddExternalRuleDirectoryItem(folderName);
            // update numbers
            ListViewItemsRenumber(ListView1);
            AdjustDirectoryListColumnWidths();
        }
    }

    private void addinDirectoryBrowse_Button_Click(object sender, EventArgs e)
    {
        // Get the directory Name from a dialog
        using (var folderDlg = new Ionic.Utils.FolderBrowserDialogEx())
        {
            folderDlg.Description = My.Resources.StringsA1.SelectAddInAssembliesFolder;
            SetFolderBrowserOptions(folderDlg);
            folderDlg.SelectedPath = Autodesk.iLogic.Common.iLogicDirectories.AddinPath;
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                // Validate the folder path
                string folderName = CheckDirectoryName(folderDlg.SelectedPath, null, null);
                if (!string.IsNullOrWhiteSpace(folderName))
                {
                    addinDirectoryTextBox.Text = folderName;
                }
            }
        }
    }

    private static void SetFolderBrowserOptions(Ionic.Utils.FolderBrowserDialogEx dlg)
    {
        dlg.ShowNewFolderButton = false;
        dlg.ShowEditBox = true;
        dlg.ShowFullPathInEditBox = true;
        dlg.FolderNotFoundNotifier = ShowDirectoryDoesNotExistMessage;
        dlg.RootFolder = Environment.SpecialFolder.MyComputer;
    }

    internal static void ShowDirectoryDoesNotExistMessage(string folderPath)
    {
        Autodesk.iLogic.CommonUI.UI.OurMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, My.Resources.StringsA1.DirectoryDoesNotExist, folderPath), My.Resources.Titles.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    private void ListView1_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyData == Keys.Delete)
        {
            RemoveToolStripMenuItem_Click(sender, e);
        }
    }

    private void ListViewItemsRenumber(ListView listView)
    {
        var itemCount = 0;
        foreach (ListViewItem item in listView.Items)
        {
            var itemLabel = ListViewCountLabel(itemCount);
            if (item.SubItems[0].Text != itemLabel)
            {
                item.SubItems[0].Text = itemLabel;
            }

            // show tip over the first item
            item.ToolTipText = (itemCount == 0) ? My.Resources.StringsA1.GlobalEventTriggersStorageNote : null;
            itemCount++;
        }
    }

    private void AddExternalRuleDirectoryItem(string folderName)
    {
        ListView1.Items.Add(new ListViewItem(new[] { ListViewCountLabel(ListView1.Items.Count), folderName }));
    }

    private string ListViewCountLabel(int itemCount)
    {
        return (itemCount + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    protected override void OnExtraButton()
    {
        // CREATE TEMPORARY OPTIONS MANAGER
        var importManager = new iLogic.ConfigurationOptions.OptionsManager<iLogic.ConfigurationOptions.ShareableOptions>(
            StandardAddInServer.Instance.Application.SoftwareVersion.DisplayVersion, "iLogicOptions.xml",
            iLogic.ConfigurationOptions.ShareableOptions.CreateDefault);
        using (OpenFileDialog OpenFileDialog1 = new OpenFileDialog())
        {
            OpenFileDialog1.Filter = My.Resources.StringsA1.LoadParametersFileFilter;
            OpenFileDialog1.InitialDirectory = importManager.GetDefaultImportExportDirectory(false);
            OpenFileDialog1.FileName = importManager.DefaultExportFilename;
            if (OpenFileDialog1.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(OpenFileDialog1.FileName))
            {
                if (importManager.LoadFrom(OpenFileDialog1.FileName))
                {
                    importedOptions = importManager.Options;
                    LoadConfigSettings(importedOptions);
                }
                else
                {
                    importedOptions = null;
                }
            }
        }
    }

    protected override void OnSecondExtraButton()
    {
        // WE NEED A COPY OF THE CURRENT SETTINGS
        var exportOptions = StandardAddInServer.Instance.ShareableOptionsManager.Options;
        exportOptions = exportOptions.Copy();
        UpdateOptionValuesFromDialog(exportOptions);
        var exportManager = new iLogic.ConfigurationOptions.OptionsManager<iLogic.ConfigurationOptions.ShareableOptions>(
            StandardAddInServer.Instance.Application.SoftwareVersion.DisplayVersion, "iLogicOptions.xml",
            () => exportOptions);

        // ONLY THIS DIALOG DOES THE EXPORTING - CONFIG JUST WRITES TO DISK!
        using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
        {
            saveFileDialog1.Filter = My.Resources.StringsA1.LoadParametersFileFilter;
            saveFileDialog1.InitialDirectory = exportManager.GetDefaultImportExportDirectory(true);
            saveFileDialog1.FileName = exportManager.DefaultExportFilename;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(saveFileDialog1.FileName))
            {
                exportManager.SaveAs(saveFileDialog1.FileName);
            }
        }
    }

    private void addinDirectoryTextBox_Leave(object sender, EventArgs e)
    {
        var TB = sender as TextBox;
        if (TB is null)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(TB.Text))
        {
            TB.Text = Autodesk.iLogic.Common.iLogicDirectories.DefaultAddinPath;
        }
        else if (!Directory.Exists(TB.Text))
        {
            errorProvider1.SetError(TB, string.Format(System.Globalization.CultureInfo.CurrentCulture, My.Resources.StringsA1.DirectoryDoesNotExist, TB.Text));
            OkButton.Enabled = false;
            return;
        }

        errorProvider1.SetError(TB, string.Empty);
        OkButton.Enabled = true;
    }

    private void securityButton_Click(object sender, EventArgs e)
    {
        using (var dlg = new iLogic.Security.SecurityOptionsDialog())
        {
            dlg.ShowDialog(this);
        }
    }

    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IlogicConfigurationDialog));
            GroupBox1 = new GroupBox();
            ButtonMoveDown = new Button();
            buttonImages = new ImageList(components);
            ButtonMoveUp = new Button();
            ButtonAdd = new Button();
            ListView1 = new ListView();
            itemNumberColumn = new ColumnHeader();
            ExternalRuleDirectoryColumn = new ColumnHeader();
            ContextMenuStrip1 = new ContextMenuStrip(components);
            AddDirectoryToolStripMenuItem = new ToolStripMenuItem();
            RemoveToolStripMenuItem = new ToolStripMenuItem();
            ToolTip1 = new ToolTip(components);
            ListBoxDefaultExtension = new ListBox();
            GroupBox2 = new GroupBox();
            GroupBox3 = new GroupBox();
            addinDirectoryBrowse_Button = new Button();
            addinDirectoryTextBox = new TextBox();
            HelpProvider1 = new HelpProvider();
            securityButton = new Button();
            loggingGroupBox = new GroupBox();
            logLevelControls = new LogLevelControls();
            excelGroupBox = new GroupBox();
            excelLayoutPanel = new TableLayoutPanel();
            excelEngineComboBox = new ComboBox();
            excelLabel = new Label();
            errorProvider1 = new ErrorProvider(components);
            GroupBox1.SuspendLayout();
            ContextMenuStrip1.SuspendLayout();
            GroupBox2.SuspendLayout();
            GroupBox3.SuspendLayout();
            loggingGroupBox.SuspendLayout();
            excelGroupBox.SuspendLayout();
            excelLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();            
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(ButtonMoveDown);
            GroupBox1.Controls.Add(ButtonMoveUp);
            GroupBox1.Controls.Add(ButtonAdd);
            GroupBox1.Controls.Add(ListView1);
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Name = "GroupBox1";
            HelpProvider1.SetShowHelp(GroupBox1, (bool)resources.GetObject("GroupBox1.ShowHelp"));
            GroupBox1.TabStop = false;
            // 
            // ButtonMoveDown
            // 
            resources.ApplyResources(ButtonMoveDown, "ButtonMoveDown");
            ButtonMoveDown.ImageList = buttonImages;
            ButtonMoveDown.Name = "ButtonMoveDown";
            HelpProvider1.SetShowHelp(ButtonMoveDown, (bool)resources.GetObject("ButtonMoveDown.ShowHelp"));
            ToolTip1.SetToolTip(ButtonMoveDown, resources.GetString("ButtonMoveDown.ToolTip"));
            ButtonMoveDown.UseVisualStyleBackColor = true;
            ButtonMoveDown.Click += ButtonMoveDown_Click;
            // 
            // buttonImages
            // 
            buttonImages.ImageStream = (ImageListStreamer)resources.GetObject("buttonImages.ImageStream");
            buttonImages.TransparentColor = Color.Transparent;
            buttonImages.Images.SetKeyName(0, "upArrow.ico");
            buttonImages.Images.SetKeyName(1, "downArrow.ico");
            buttonImages.Images.SetKeyName(2, "newFolder.ico");
            // 
            // ButtonMoveUp
            // 
            resources.ApplyResources(ButtonMoveUp, "ButtonMoveUp");
            ButtonMoveUp.ImageList = buttonImages;
            ButtonMoveUp.Name = "ButtonMoveUp";
            HelpProvider1.SetShowHelp(ButtonMoveUp, (bool)resources.GetObject("ButtonMoveUp.ShowHelp"));
            ToolTip1.SetToolTip(ButtonMoveUp, resources.GetString("ButtonMoveUp.ToolTip"));
            ButtonMoveUp.UseVisualStyleBackColor = true;
            ButtonMoveUp.Click += ButtonMoveUp_Click;
            // 
            // ButtonAdd
            // 
            resources.ApplyResources(ButtonAdd, "ButtonAdd");
            ButtonAdd.ImageList = buttonImages;
            ButtonAdd.Name = "ButtonAdd";
            HelpProvider1.SetShowHelp(ButtonAdd, (bool)resources.GetObject("ButtonAdd.ShowHelp"));
            ToolTip1.SetToolTip(ButtonAdd, resources.GetString("ButtonAdd.ToolTip"));
            ButtonAdd.UseVisualStyleBackColor = true;
            ButtonAdd.Click += ButtonAdd_Click;
            // 
            // ListView1
            // 
            ListView1.AutoArrange = false;
            ListView1.Columns.AddRange(new ColumnHeader[] { itemNumberColumn, ExternalRuleDirectoryColumn });
            ListView1.ContextMenuStrip = ContextMenuStrip1;
            ListView1.FullRowSelect = true;
            ListView1.GridLines = true;
            ListView1.HeaderStyle = ColumnHeaderStyle.None;
            resources.ApplyResources(ListView1, "ListView1");
            ListView1.MultiSelect = false;
            ListView1.Name = "ListView1";
            HelpProvider1.SetShowHelp(ListView1, (bool)resources.GetObject("ListView1.ShowHelp"));
            ListView1.ShowItemToolTips = true;
            ListView1.UseCompatibleStateImageBehavior = false;
            ListView1.View = View.Details;
            ListView1.KeyDown += ListView1_KeyDown;
            // 
            // itemNumberColumn
            // 
            resources.ApplyResources(itemNumberColumn, "itemNumberColumn");
            // 
            // ExternalRuleDirectoryColumn
            // 
            resources.ApplyResources(ExternalRuleDirectoryColumn, "ExternalRuleDirectoryColumn");
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { AddDirectoryToolStripMenuItem, RemoveToolStripMenuItem });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            HelpProvider1.SetShowHelp(ContextMenuStrip1, (bool)resources.GetObject("ContextMenuStrip1.ShowHelp"));
            resources.ApplyResources(ContextMenuStrip1, "ContextMenuStrip1");            
            // 
            // AddDirectoryToolStripMenuItem
            // 
            AddDirectoryToolStripMenuItem.Name = "AddDirectoryToolStripMenuItem";
            resources.ApplyResources(AddDirectoryToolStripMenuItem, "AddDirectoryToolStripMenuItem");
            AddDirectoryToolStripMenuItem.Click += AddDirectoryToolStripMenuItem_Click;
            // 
            // RemoveToolStripMenuItem
            // 
            RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            resources.ApplyResources(RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
            RemoveToolStripMenuItem.Click += RemoveToolStripMenuItem_Click;
            // 
            // ListBoxDefaultExtension
            // 
            ListBoxDefaultExtension.FormattingEnabled = true;
            resources.ApplyResources(ListBoxDefaultExtension, "ListBoxDefaultExtension");
            ListBoxDefaultExtension.Name = "ListBoxDefaultExtension";
            HelpProvider1.SetShowHelp(ListBoxDefaultExtension, (bool)resources.GetObject("ListBoxDefaultExtension.ShowHelp"));
            // 
            // GroupBox2
            // 
            GroupBox2.Controls.Add(ListBoxDefaultExtension);
            resources.ApplyResources(GroupBox2, "GroupBox2");
            GroupBox2.Name = "GroupBox2";
            HelpProvider1.SetShowHelp(GroupBox2, (bool)resources.GetObject("GroupBox2.ShowHelp"));
            GroupBox2.TabStop = false;
            // 
            // GroupBox3
            // 
            GroupBox3.Controls.Add(addinDirectoryBrowse_Button);
            GroupBox3.Controls.Add(addinDirectoryTextBox);
            resources.ApplyResources(GroupBox3, "GroupBox3");
            GroupBox3.Name = "GroupBox3";
            HelpProvider1.SetShowHelp(GroupBox3, (bool)resources.GetObject("GroupBox3.ShowHelp"));
            GroupBox3.TabStop = false;
            // 
            // addinDirectoryBrowse_Button
            // 
            resources.ApplyResources(addinDirectoryBrowse_Button, "addinDirectoryBrowse_Button");
            addinDirectoryBrowse_Button.Name = "addinDirectoryBrowse_Button";
            HelpProvider1.SetShowHelp(addinDirectoryBrowse_Button, (bool)resources.GetObject("addinDirectoryBrowse_Button.ShowHelp"));
            addinDirectoryBrowse_Button.UseVisualStyleBackColor = true;
            addinDirectoryBrowse_Button.Click += addinDirectoryBrowse_Button_Click;
            // 
            // addinDirectoryTextBox
            // 
            resources.ApplyResources(addinDirectoryTextBox, "addinDirectoryTextBox");
            addinDirectoryTextBox.Name = "addinDirectoryTextBox";
            HelpProvider1.SetShowHelp(addinDirectoryTextBox, (bool)resources.GetObject("addinDirectoryTextBox.ShowHelp"));
            addinDirectoryTextBox.Leave += addinDirectoryTextBox_Leave;
            // 
            // securityButton
            // 
            resources.ApplyResources(securityButton, "securityButton");
            securityButton.Name = "securityButton";
            HelpProvider1.SetShowHelp(securityButton, (bool)resources.GetObject("securityButton.ShowHelp"));
            securityButton.UseVisualStyleBackColor = true;
            securityButton.Click += securityButton_Click;
            // 
            // loggingGroupBox
            // 
            loggingGroupBox.Controls.Add(logLevelControls);
            resources.ApplyResources(loggingGroupBox, "loggingGroupBox");
            loggingGroupBox.Name = "loggingGroupBox";
            HelpProvider1.SetShowHelp(loggingGroupBox, (bool)resources.GetObject("loggingGroupBox.ShowHelp"));
            loggingGroupBox.TabStop = false;
            // 
            // logLevelControls
            // 
            resources.ApplyResources(logLevelControls, "logLevelControls");
            logLevelControls.Name = "logLevelControls";
            HelpProvider1.SetShowHelp(logLevelControls, (bool)resources.GetObject("logLevelControls.ShowHelp"));
            // 
            // excelGroupBox
            // 
            excelGroupBox.Controls.Add(excelLayoutPanel);
            resources.ApplyResources(excelGroupBox, "excelGroupBox");
            excelGroupBox.Name = "excelGroupBox";
            HelpProvider1.SetShowHelp(excelGroupBox, (bool)resources.GetObject("excelGroupBox.ShowHelp"));
            excelGroupBox.TabStop = false;
            // 
            // excelLayoutPanel
            // 
            resources.ApplyResources(excelLayoutPanel, "excelLayoutPanel");
            excelLayoutPanel.Controls.Add(excelEngineComboBox, 1, 0);
            excelLayoutPanel.Controls.Add(excelLabel, 0, 0);
            excelLayoutPanel.Name = "excelLayoutPanel";
            HelpProvider1.SetShowHelp(excelLayoutPanel, (bool)resources.GetObject("excelLayoutPanel.ShowHelp"));
            // 
            // excelEngineComboBox
            // 
            excelEngineComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            excelEngineComboBox.FormattingEnabled = true;
            resources.ApplyResources(excelEngineComboBox, "excelEngineComboBox");
            excelEngineComboBox.Name = "excelEngineComboBox";
            HelpProvider1.SetShowHelp(excelEngineComboBox, (bool)resources.GetObject("excelEngineComboBox.ShowHelp"));            
            // 
            // excelLabel
            // 
            resources.ApplyResources(excelLabel, "excelLabel");
            excelLabel.Name = "excelLabel";
            HelpProvider1.SetShowHelp(excelLabel, (bool)resources.GetObject("excelLabel.ShowHelp"));
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // IlogicConfigurationDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(excelGroupBox);
            Controls.Add(loggingGroupBox);
            Controls.Add(securityButton);
            Controls.Add(GroupBox3);
            Controls.Add(GroupBox2);
            Controls.Add(GroupBox1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "IlogicConfigurationDialog";
            ShowExtraButton = true;
            HelpProvider1.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            ShowHelpButton = true;
            ShowSecondExtraButton = true;
            SupportOldTheme = true;
            Controls.SetChildIndex(GroupBox1, 0);
            Controls.SetChildIndex(GroupBox2, 0);
            Controls.SetChildIndex(GroupBox3, 0);
            Controls.SetChildIndex(securityButton, 0);
            Controls.SetChildIndex(loggingGroupBox, 0);
            Controls.SetChildIndex(excelGroupBox, 0);
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ContextMenuStrip1.ResumeLayout(false);
            GroupBox2.ResumeLayout(false);
            GroupBox3.ResumeLayout(false);
            GroupBox3.PerformLayout();
            loggingGroupBox.ResumeLayout(false);
            loggingGroupBox.PerformLayout();
            excelGroupBox.ResumeLayout(false);
            excelGroupBox.PerformLayout();
            excelLayoutPanel.ResumeLayout(false);
            excelLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
    }

    internal GroupBox GroupBox1;
    private ColumnHeader ExternalRuleDirectoryColumn;
    internal ListView ListView1;
    internal ContextMenuStrip ContextMenuStrip1;
    internal ToolStripMenuItem AddDirectoryToolStripMenuItem;
    internal ToolStripMenuItem RemoveToolStripMenuItem;
    internal Button ButtonMoveDown;
    internal Button ButtonMoveUp;
    internal Button ButtonAdd;
    private ImageList buttonImages;
    internal ToolTip ToolTip1;
    internal ListBox ListBoxDefaultExtension;
    internal GroupBox GroupBox2;
    internal GroupBox GroupBox3;
    internal TextBox addinDirectoryTextBox;
    internal Button addinDirectoryBrowse_Button;
    internal HelpProvider HelpProvider1;
    private ColumnHeader itemNumberColumn;
    private ErrorProvider errorProvider1;
    private Button securityButton;
    private GroupBox loggingGroupBox;
    private LogLevelControls logLevelControls;
    private GroupBox excelGroupBox;
    private ComboBox excelEngineComboBox;
    private Label excelLabel;
    private TableLayoutPanel excelLayoutPanel;
}
