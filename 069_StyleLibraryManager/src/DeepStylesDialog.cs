/*
 * A modal dialog that lists styles in a four-column details view (name, path, type, action) and
 * lets the user mark each row yes or no. Each row's Tag is a late-bound object read and written
 * through its ListAction and Style members. Clicking a row's action cell toggles that row, then
 * gives the same action to every row whose style has the same name and collection name. The two
 * all-rows buttons set every row at once, header clicks install a comparer that re-sorts the list,
 * and F1 or the help button opens one fixed help topic.
 */
using Microsoft.VisualBasic;
using Autodesk.AutodeskInventor.StyleManager;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace StyleLibraryManager
{
    public partial class DeepStylesDialog : Form
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.GroupBox DeepStylesGroupBox;
        internal System.Windows.Forms.ListView DeepStylesListView;
        internal System.Windows.Forms.Button DeepStylesOkBtn;
        internal System.Windows.Forms.Button DeepStylesCancelBtn;
        internal System.Windows.Forms.Button DeepStylesNoToAllBtn;
        internal System.Windows.Forms.Button DeepStylesYesToAllBtn;
        internal System.Windows.Forms.Label DeepStylesMessageLabel;
        internal System.Windows.Forms.ColumnHeader DeepStyleListNameHeader;
        internal System.Windows.Forms.ColumnHeader DeepStyleTypeHeader;
        internal System.Windows.Forms.ColumnHeader DeepStyleOverwriteHeader;
        internal System.Windows.Forms.Button DeepStylesHelpButton;
        internal System.Windows.Forms.ColumnHeader DeepStylePathHeader;
        internal System.Windows.Forms.ToolTip ToolTip1;

        /// <summary>
        /// Topic name handed to Utilities.DisplayHelpTopic by HelpButton_Click, which F1 also
        /// reaches.
        /// </summary>
        private const string HelpPage = "StyleLibraryManager_ManageStyleDialog_Dialog.htm";
        /// <summary>
        /// Win32 list-view message that fills a RECT with a subitem's bounds. On input the RECT's
        /// top holds the subitem index and left holds the kind of rectangle wanted.
        /// </summary>
        private const int LVM_GETSUBITEMRECT = 0x1038;

        private Collection StyleList;
        public ResourceManager m_SlmResources;
        /// <summary>
        /// Start values make the first header click on column 0 flip Descending to Ascending. A
        /// first click on any other column also sets Ascending, so every first sort is ascending.
        /// </summary>
        private int lastColumnSorted;
        private FileListSortOrder columnSortOrder;

        public DeepStylesDialog()
        {
            this.HelpRequested += new HelpEventHandler(MyBase_HelpRequested);
            StyleList = new Collection();
            m_SlmResources = new ResourceManager("StyleLibraryManager.Resources", Assembly.GetExecutingAssembly());
            lastColumnSorted = 0;
            columnSortOrder = FileListSortOrder.Descending;
            // The culture is set on the whole UI thread before InitializeComponent, so every
            // localized layout value and string loaded there resolves for
            // Utilities.CurrentLocaleName.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Utilities.CurrentLocaleName);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Utilities.CurrentLocaleName);
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container, which owns ToolTip1, then lets the base form dispose
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeepStylesDialog));
            this.DeepStylesOkBtn = new System.Windows.Forms.Button();
            this.DeepStylesCancelBtn = new System.Windows.Forms.Button();
            this.DeepStylesMessageLabel = new System.Windows.Forms.Label();
            this.DeepStylesGroupBox = new System.Windows.Forms.GroupBox();
            this.DeepStylesNoToAllBtn = new System.Windows.Forms.Button();
            this.DeepStylesListView = new System.Windows.Forms.ListView();
            this.DeepStyleListNameHeader = new System.Windows.Forms.ColumnHeader();
            this.DeepStylePathHeader = new System.Windows.Forms.ColumnHeader();
            this.DeepStyleTypeHeader = new System.Windows.Forms.ColumnHeader();
            this.DeepStyleOverwriteHeader = new System.Windows.Forms.ColumnHeader();
            this.DeepStylesYesToAllBtn = new System.Windows.Forms.Button();
            this.DeepStylesHelpButton = new System.Windows.Forms.Button();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.DeepStylesGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // DeepStylesOkBtn
            // 
            this.DeepStylesOkBtn.AccessibleDescription = resources.GetString("DeepStylesOkBtn.AccessibleDescription");
            this.DeepStylesOkBtn.AccessibleName = resources.GetString("DeepStylesOkBtn.AccessibleName");
            this.DeepStylesOkBtn.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.Anchor"));
            this.DeepStylesOkBtn.BackgroundImage = (System.Drawing.Image)resources.GetObject("DeepStylesOkBtn.BackgroundImage");
            this.DeepStylesOkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DeepStylesOkBtn.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.Dock"));
            this.DeepStylesOkBtn.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesOkBtn.Enabled"));
            this.DeepStylesOkBtn.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.FlatStyle"));
            this.DeepStylesOkBtn.Font = (System.Drawing.Font)resources.GetObject("DeepStylesOkBtn.Font");
            this.DeepStylesOkBtn.Image = (System.Drawing.Image)resources.GetObject("DeepStylesOkBtn.Image");
            this.DeepStylesOkBtn.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.ImageAlign"));
            this.DeepStylesOkBtn.ImageIndex = Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.ImageIndex"));
            this.DeepStylesOkBtn.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.ImeMode"));
            this.DeepStylesOkBtn.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesOkBtn.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesOkBtn.Name = "DeepStylesOkBtn";
            this.DeepStylesOkBtn.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.RightToLeft"));
            this.DeepStylesOkBtn.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesOkBtn.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesOkBtn.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.TabIndex"));
            this.DeepStylesOkBtn.Text = resources.GetString("DeepStylesOkBtn.Text");
            this.DeepStylesOkBtn.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesOkBtn.TextAlign"));
            this.ToolTip1.SetToolTip(this.DeepStylesOkBtn, resources.GetString("DeepStylesOkBtn.ToolTip"));
            this.DeepStylesOkBtn.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesOkBtn.Visible"));
            // 
            // DeepStylesCancelBtn
            // 
            this.DeepStylesCancelBtn.AccessibleDescription = resources.GetString("DeepStylesCancelBtn.AccessibleDescription");
            this.DeepStylesCancelBtn.AccessibleName = resources.GetString("DeepStylesCancelBtn.AccessibleName");
            this.DeepStylesCancelBtn.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.Anchor"));
            this.DeepStylesCancelBtn.BackgroundImage = (System.Drawing.Image)resources.GetObject("DeepStylesCancelBtn.BackgroundImage");
            this.DeepStylesCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.DeepStylesCancelBtn.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.Dock"));
            this.DeepStylesCancelBtn.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesCancelBtn.Enabled"));
            this.DeepStylesCancelBtn.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.FlatStyle"));
            this.DeepStylesCancelBtn.Font = (System.Drawing.Font)resources.GetObject("DeepStylesCancelBtn.Font");
            this.DeepStylesCancelBtn.Image = (System.Drawing.Image)resources.GetObject("DeepStylesCancelBtn.Image");
            this.DeepStylesCancelBtn.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.ImageAlign"));
            this.DeepStylesCancelBtn.ImageIndex = Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.ImageIndex"));
            this.DeepStylesCancelBtn.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.ImeMode"));
            this.DeepStylesCancelBtn.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesCancelBtn.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesCancelBtn.Name = "DeepStylesCancelBtn";
            this.DeepStylesCancelBtn.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.RightToLeft"));
            this.DeepStylesCancelBtn.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesCancelBtn.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesCancelBtn.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.TabIndex"));
            this.DeepStylesCancelBtn.Text = resources.GetString("DeepStylesCancelBtn.Text");
            this.DeepStylesCancelBtn.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesCancelBtn.TextAlign"));
            this.ToolTip1.SetToolTip(this.DeepStylesCancelBtn, resources.GetString("DeepStylesCancelBtn.ToolTip"));
            this.DeepStylesCancelBtn.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesCancelBtn.Visible"));
            // 
            // DeepStylesMessageLabel
            // 
            this.DeepStylesMessageLabel.AccessibleDescription = resources.GetString("DeepStylesMessageLabel.AccessibleDescription");
            this.DeepStylesMessageLabel.AccessibleName = resources.GetString("DeepStylesMessageLabel.AccessibleName");
            this.DeepStylesMessageLabel.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.Anchor"));
            this.DeepStylesMessageLabel.AutoSize = Conversions.ToBoolean(resources.GetObject("DeepStylesMessageLabel.AutoSize"));
            this.DeepStylesMessageLabel.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.Dock"));
            this.DeepStylesMessageLabel.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesMessageLabel.Enabled"));
            this.DeepStylesMessageLabel.Font = (System.Drawing.Font)resources.GetObject("DeepStylesMessageLabel.Font");
            this.DeepStylesMessageLabel.Image = (System.Drawing.Image)resources.GetObject("DeepStylesMessageLabel.Image");
            this.DeepStylesMessageLabel.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.ImageAlign"));
            this.DeepStylesMessageLabel.ImageIndex = Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.ImageIndex"));
            this.DeepStylesMessageLabel.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.ImeMode"));
            this.DeepStylesMessageLabel.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesMessageLabel.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesMessageLabel.Name = "DeepStylesMessageLabel";
            this.DeepStylesMessageLabel.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.RightToLeft"));
            this.DeepStylesMessageLabel.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesMessageLabel.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesMessageLabel.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.TabIndex"));
            this.DeepStylesMessageLabel.Text = resources.GetString("DeepStylesMessageLabel.Text");
            this.DeepStylesMessageLabel.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesMessageLabel.TextAlign"));
            this.ToolTip1.SetToolTip(this.DeepStylesMessageLabel, resources.GetString("DeepStylesMessageLabel.ToolTip"));
            this.DeepStylesMessageLabel.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesMessageLabel.Visible"));
            // 
            // DeepStylesGroupBox
            // 
            this.DeepStylesGroupBox.AccessibleDescription = resources.GetString("DeepStylesGroupBox.AccessibleDescription");
            this.DeepStylesGroupBox.AccessibleName = resources.GetString("DeepStylesGroupBox.AccessibleName");
            this.DeepStylesGroupBox.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesGroupBox.Anchor"));
            this.DeepStylesGroupBox.BackgroundImage = (System.Drawing.Image)resources.GetObject("DeepStylesGroupBox.BackgroundImage");
            this.DeepStylesGroupBox.Controls.Add(this.DeepStylesNoToAllBtn);
            this.DeepStylesGroupBox.Controls.Add(this.DeepStylesListView);
            this.DeepStylesGroupBox.Controls.Add(this.DeepStylesYesToAllBtn);
            this.DeepStylesGroupBox.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesGroupBox.Dock"));
            this.DeepStylesGroupBox.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesGroupBox.Enabled"));
            this.DeepStylesGroupBox.Font = (System.Drawing.Font)resources.GetObject("DeepStylesGroupBox.Font");
            this.DeepStylesGroupBox.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesGroupBox.ImeMode"));
            this.DeepStylesGroupBox.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesGroupBox.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesGroupBox.Name = "DeepStylesGroupBox";
            this.DeepStylesGroupBox.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesGroupBox.RightToLeft"));
            this.DeepStylesGroupBox.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesGroupBox.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesGroupBox.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesGroupBox.TabIndex"));
            this.DeepStylesGroupBox.TabStop = false;
            this.DeepStylesGroupBox.Text = resources.GetString("DeepStylesGroupBox.Text");
            this.ToolTip1.SetToolTip(this.DeepStylesGroupBox, resources.GetString("DeepStylesGroupBox.ToolTip"));
            this.DeepStylesGroupBox.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesGroupBox.Visible"));
            // 
            // DeepStylesNoToAllBtn
            // 
            this.DeepStylesNoToAllBtn.AccessibleDescription = resources.GetString("DeepStylesNoToAllBtn.AccessibleDescription");
            this.DeepStylesNoToAllBtn.AccessibleName = resources.GetString("DeepStylesNoToAllBtn.AccessibleName");
            this.DeepStylesNoToAllBtn.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.Anchor"));
            this.DeepStylesNoToAllBtn.BackgroundImage = (System.Drawing.Image)resources.GetObject("DeepStylesNoToAllBtn.BackgroundImage");
            this.DeepStylesNoToAllBtn.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.Dock"));
            this.DeepStylesNoToAllBtn.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesNoToAllBtn.Enabled"));
            this.DeepStylesNoToAllBtn.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.FlatStyle"));
            this.DeepStylesNoToAllBtn.Font = (System.Drawing.Font)resources.GetObject("DeepStylesNoToAllBtn.Font");
            this.DeepStylesNoToAllBtn.Image = (System.Drawing.Image)resources.GetObject("DeepStylesNoToAllBtn.Image");
            this.DeepStylesNoToAllBtn.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.ImageAlign"));
            this.DeepStylesNoToAllBtn.ImageIndex = Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.ImageIndex"));
            this.DeepStylesNoToAllBtn.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.ImeMode"));
            this.DeepStylesNoToAllBtn.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesNoToAllBtn.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesNoToAllBtn.Name = "DeepStylesNoToAllBtn";
            this.DeepStylesNoToAllBtn.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.RightToLeft"));
            this.DeepStylesNoToAllBtn.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesNoToAllBtn.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesNoToAllBtn.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.TabIndex"));
            this.DeepStylesNoToAllBtn.Text = resources.GetString("DeepStylesNoToAllBtn.Text");
            this.DeepStylesNoToAllBtn.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesNoToAllBtn.TextAlign"));
            this.ToolTip1.SetToolTip(this.DeepStylesNoToAllBtn, resources.GetString("DeepStylesNoToAllBtn.ToolTip"));
            this.DeepStylesNoToAllBtn.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesNoToAllBtn.Visible"));
            this.DeepStylesNoToAllBtn.Click += new System.EventHandler(this.DeepStylesNoToAllBtn_Click);
            // 
            // DeepStylesListView
            // 
            this.DeepStylesListView.AccessibleDescription = resources.GetString("DeepStylesListView.AccessibleDescription");
            this.DeepStylesListView.AccessibleName = resources.GetString("DeepStylesListView.AccessibleName");
            this.DeepStylesListView.Alignment = (System.Windows.Forms.ListViewAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesListView.Alignment"));
            this.DeepStylesListView.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesListView.Anchor"));
            this.DeepStylesListView.BackgroundImage = (System.Drawing.Image)resources.GetObject("DeepStylesListView.BackgroundImage");
            this.DeepStylesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.DeepStyleListNameHeader,
                this.DeepStylePathHeader,
                this.DeepStyleTypeHeader,
                this.DeepStyleOverwriteHeader});
            this.DeepStylesListView.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesListView.Dock"));
            this.DeepStylesListView.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesListView.Enabled"));
            this.DeepStylesListView.Font = (System.Drawing.Font)resources.GetObject("DeepStylesListView.Font");
            this.DeepStylesListView.FullRowSelect = true;
            this.DeepStylesListView.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesListView.ImeMode"));
            this.DeepStylesListView.LabelWrap = Conversions.ToBoolean(resources.GetObject("DeepStylesListView.LabelWrap"));
            this.DeepStylesListView.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesListView.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesListView.MultiSelect = false;
            this.DeepStylesListView.Name = "DeepStylesListView";
            this.DeepStylesListView.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesListView.RightToLeft"));
            this.DeepStylesListView.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesListView.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.DeepStylesListView.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesListView.TabIndex"));
            this.DeepStylesListView.Text = resources.GetString("DeepStylesListView.Text");
            this.ToolTip1.SetToolTip(this.DeepStylesListView, resources.GetString("DeepStylesListView.ToolTip"));
            this.DeepStylesListView.View = System.Windows.Forms.View.Details;
            this.DeepStylesListView.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesListView.Visible"));
            this.DeepStylesListView.Click += new System.EventHandler(this.DeepStylesListView_Click);
            this.DeepStylesListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.DeepStylesListView_ColumnClick);
            // 
            // DeepStyleListNameHeader
            // 
            this.DeepStyleListNameHeader.Text = resources.GetString("DeepStyleListNameHeader.Text");
            this.DeepStyleListNameHeader.TextAlign = (System.Windows.Forms.HorizontalAlignment)Conversions.ToInteger(resources.GetObject("DeepStyleListNameHeader.TextAlign"));
            this.DeepStyleListNameHeader.Width = Conversions.ToInteger(resources.GetObject("DeepStyleListNameHeader.Width"));
            // 
            // DeepStylePathHeader
            // 
            this.DeepStylePathHeader.Text = resources.GetString("DeepStylePathHeader.Text");
            this.DeepStylePathHeader.TextAlign = (System.Windows.Forms.HorizontalAlignment)Conversions.ToInteger(resources.GetObject("DeepStylePathHeader.TextAlign"));
            this.DeepStylePathHeader.Width = Conversions.ToInteger(resources.GetObject("DeepStylePathHeader.Width"));
            // 
            // DeepStyleTypeHeader
            // 
            this.DeepStyleTypeHeader.Text = resources.GetString("DeepStyleTypeHeader.Text");
            this.DeepStyleTypeHeader.TextAlign = (System.Windows.Forms.HorizontalAlignment)Conversions.ToInteger(resources.GetObject("DeepStyleTypeHeader.TextAlign"));
            this.DeepStyleTypeHeader.Width = Conversions.ToInteger(resources.GetObject("DeepStyleTypeHeader.Width"));
            // 
            // DeepStyleOverwriteHeader
            // 
            this.DeepStyleOverwriteHeader.Text = resources.GetString("DeepStyleOverwriteHeader.Text");
            this.DeepStyleOverwriteHeader.TextAlign = (System.Windows.Forms.HorizontalAlignment)Conversions.ToInteger(resources.GetObject("DeepStyleOverwriteHeader.TextAlign"));
            this.DeepStyleOverwriteHeader.Width = Conversions.ToInteger(resources.GetObject("DeepStyleOverwriteHeader.Width"));
            // 
            // DeepStylesYesToAllBtn
            // 
            this.DeepStylesYesToAllBtn.AccessibleDescription = resources.GetString("DeepStylesYesToAllBtn.AccessibleDescription");
            this.DeepStylesYesToAllBtn.AccessibleName = resources.GetString("DeepStylesYesToAllBtn.AccessibleName");
            this.DeepStylesYesToAllBtn.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.Anchor"));
            this.DeepStylesYesToAllBtn.BackgroundImage = (System.Drawing.Image)resources.GetObject("DeepStylesYesToAllBtn.BackgroundImage");
            this.DeepStylesYesToAllBtn.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.Dock"));
            this.DeepStylesYesToAllBtn.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesYesToAllBtn.Enabled"));
            this.DeepStylesYesToAllBtn.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.FlatStyle"));
            this.DeepStylesYesToAllBtn.Font = (System.Drawing.Font)resources.GetObject("DeepStylesYesToAllBtn.Font");
            this.DeepStylesYesToAllBtn.Image = (System.Drawing.Image)resources.GetObject("DeepStylesYesToAllBtn.Image");
            this.DeepStylesYesToAllBtn.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.ImageAlign"));
            this.DeepStylesYesToAllBtn.ImageIndex = Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.ImageIndex"));
            this.DeepStylesYesToAllBtn.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.ImeMode"));
            this.DeepStylesYesToAllBtn.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesYesToAllBtn.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesYesToAllBtn.Name = "DeepStylesYesToAllBtn";
            this.DeepStylesYesToAllBtn.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.RightToLeft"));
            this.DeepStylesYesToAllBtn.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesYesToAllBtn.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesYesToAllBtn.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.TabIndex"));
            this.DeepStylesYesToAllBtn.Text = resources.GetString("DeepStylesYesToAllBtn.Text");
            this.DeepStylesYesToAllBtn.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesYesToAllBtn.TextAlign"));
            this.ToolTip1.SetToolTip(this.DeepStylesYesToAllBtn, resources.GetString("DeepStylesYesToAllBtn.ToolTip"));
            this.DeepStylesYesToAllBtn.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesYesToAllBtn.Visible"));
            this.DeepStylesYesToAllBtn.Click += new System.EventHandler(this.DeepStylesYesToAllBtn_Click);
            // 
            // DeepStylesHelpButton
            // 
            this.DeepStylesHelpButton.AccessibleDescription = resources.GetString("DeepStylesHelpButton.AccessibleDescription");
            this.DeepStylesHelpButton.AccessibleName = resources.GetString("DeepStylesHelpButton.AccessibleName");
            this.DeepStylesHelpButton.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.Anchor"));
            this.DeepStylesHelpButton.BackgroundImage = (System.Drawing.Image)resources.GetObject("DeepStylesHelpButton.BackgroundImage");
            this.DeepStylesHelpButton.CausesValidation = false;
            this.DeepStylesHelpButton.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.Dock"));
            this.DeepStylesHelpButton.Enabled = Conversions.ToBoolean(resources.GetObject("DeepStylesHelpButton.Enabled"));
            this.DeepStylesHelpButton.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.FlatStyle"));
            this.DeepStylesHelpButton.Font = (System.Drawing.Font)resources.GetObject("DeepStylesHelpButton.Font");
            this.DeepStylesHelpButton.Image = (System.Drawing.Image)resources.GetObject("DeepStylesHelpButton.Image");
            this.DeepStylesHelpButton.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.ImageAlign"));
            this.DeepStylesHelpButton.ImageIndex = Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.ImageIndex"));
            this.DeepStylesHelpButton.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.ImeMode"));
            this.DeepStylesHelpButton.Location = (System.Drawing.Point)(resources.GetObject("DeepStylesHelpButton.Location") ?? System.Drawing.Point.Empty);
            this.DeepStylesHelpButton.Name = "DeepStylesHelpButton";
            this.DeepStylesHelpButton.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.RightToLeft"));
            this.DeepStylesHelpButton.Size = (System.Drawing.Size)(resources.GetObject("DeepStylesHelpButton.Size") ?? System.Drawing.Size.Empty);
            this.DeepStylesHelpButton.TabIndex = Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.TabIndex"));
            this.DeepStylesHelpButton.Text = resources.GetString("DeepStylesHelpButton.Text");
            this.DeepStylesHelpButton.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("DeepStylesHelpButton.TextAlign"));
            this.ToolTip1.SetToolTip(this.DeepStylesHelpButton, resources.GetString("DeepStylesHelpButton.ToolTip"));
            this.DeepStylesHelpButton.Visible = Conversions.ToBoolean(resources.GetObject("DeepStylesHelpButton.Visible"));
            this.DeepStylesHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // DeepStylesDialog
            // 
            this.AcceptButton = this.DeepStylesOkBtn;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = (System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize") ?? System.Drawing.Size.Empty);
            this.AutoScroll = Conversions.ToBoolean(resources.GetObject("$this.AutoScroll"));
            this.AutoScrollMargin = (System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin") ?? System.Drawing.Size.Empty);
            this.AutoScrollMinSize = (System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize") ?? System.Drawing.Size.Empty);
            this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            this.CancelButton = this.DeepStylesCancelBtn;
            this.CausesValidation = false;
            this.ClientSize = (System.Drawing.Size)(resources.GetObject("$this.ClientSize") ?? System.Drawing.Size.Empty);
            this.Controls.Add(this.DeepStylesHelpButton);
            this.Controls.Add(this.DeepStylesGroupBox);
            this.Controls.Add(this.DeepStylesMessageLabel);
            this.Controls.Add(this.DeepStylesCancelBtn);
            this.Controls.Add(this.DeepStylesOkBtn);
            this.Enabled = Conversions.ToBoolean(resources.GetObject("$this.Enabled"));
            this.Font = (System.Drawing.Font)resources.GetObject("$this.Font");
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("$this.ImeMode"));
            this.Location = (System.Drawing.Point)(resources.GetObject("$this.Location") ?? System.Drawing.Point.Empty);
            this.MaximizeBox = false;
            this.MaximumSize = (System.Drawing.Size)(resources.GetObject("$this.MaximumSize") ?? System.Drawing.Size.Empty);
            this.MinimizeBox = false;
            this.MinimumSize = (System.Drawing.Size)(resources.GetObject("$this.MinimumSize") ?? System.Drawing.Size.Empty);
            this.Name = "DeepStylesDialog";
            this.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("$this.RightToLeft"));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = (System.Windows.Forms.FormStartPosition)Conversions.ToInteger(resources.GetObject("$this.StartPosition"));
            this.Text = resources.GetString("$this.Text");
            this.ToolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.DeepStylesGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Private Methods

        /// <summary>
        /// Click has no position of its own, so the cursor's screen position is converted to list
        /// coordinates to find the row and column hit. Only clicks in the action column change
        /// anything.
        /// </summary>
        private void DeepStylesListView_Click(object sender, EventArgs e)
        {
            Point pt = DeepStylesListView.PointToClient(Cursor.Position);

            ListViewItem lstItem = DeepStylesListView.GetItemAt(pt.X, pt.Y);
            int iNumber = this.GetListViewSubItem(DeepStylesListView, pt);
            string subItemText = string.Empty;
            // iNumber is -1 when no column matched, and 0 to 2 for the other columns. Those clicks
            // only select the row.
            if (iNumber == (int)eListColumns.eActionColumn)
            {
                // Yes becomes No and No becomes Yes. If the tag holds neither value, subItemText
                // stays empty and the loop below writes that empty text to matching rows.
                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(lstItem.Tag, null, "ListAction", new object[0], null, null, null), DeepStylesDialog.eListActions.eYesAction, false))
                {
                    NewLateBinding.LateSetComplex(lstItem.Tag, null, "ListAction", new object[]
                    {
                        DeepStylesDialog.eListActions.eNoAction
                    }, null, null, false, true);

                    subItemText = SafeLoadString("NoLiteral", "", "", "");
                    lstItem.SubItems[iNumber].Text = subItemText;
                }
                else if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(lstItem.Tag, null, "ListAction", new object[0], null, null, null), DeepStylesDialog.eListActions.eNoAction, false))
                {
                    NewLateBinding.LateSetComplex(lstItem.Tag, null, "ListAction", new object[]
                    {
                        DeepStylesDialog.eListActions.eYesAction
                    }, null, null, false, true);

                    subItemText = SafeLoadString("YesLiteral", "", "", "");
                    lstItem.SubItems[iNumber].Text = subItemText;
                }

                // The clicked row also matches itself. Every row whose
                // Style.StyleCollection.Name.Text and Style.Name.Text both equal the clicked row's
                // takes its new ListAction and label. Duplicates of one style therefore never hold
                // different answers.
                foreach (ListViewItem itemCurr in DeepStylesListView.Items)
                {
                    if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(itemCurr.Tag, null, "Style", new object[0], null, null, null), null, "StyleCollection", new object[0], null, null, null), null, "Name", new object[0], null, null, null), null, "Text", new object[0], null, null, null), NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(lstItem.Tag, null, "Style", new object[0], null, null, null), null, "StyleCollection", new object[0], null, null, null), null, "Name", new object[0], null, null, null), null, "Text", new object[0], null, null, null), false) && Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(itemCurr.Tag, null, "Style", new object[0], null, null, null), null, "Name", new object[0], null, null, null), null, "Text", new object[0], null, null, null), NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(lstItem.Tag, null, "Style", new object[0], null, null, null), null, "Name", new object[0], null, null, null), null, "Text", new object[0], null, null, null), false))
                    {
                        NewLateBinding.LateSetComplex(itemCurr.Tag, null, "ListAction", new object[]
                        {
                            NewLateBinding.LateGet(lstItem.Tag, null, "ListAction", new object[0], null, null, null)
                        }, null, null, false, true);

                        itemCurr.SubItems[(int)eListColumns.eActionColumn].Text = subItemText;
                    }
                }
            }
        }


        /// <summary>
        /// Returns the column index under pt, with 0 for the first column, or -1 when there is no
        /// row, no column hit, or the native call throws. If no row lies under the point, the first
        /// selected row is used instead.
        /// </summary>
        public int GetListViewSubItem(ListView listView1, Point pt)
        {
            RECT rect;
            ListViewItem itemAtPt = listView1.GetItemAt(pt.X, pt.Y);
            if (itemAtPt == null && listView1.SelectedItems.Count > 0)
            {
                itemAtPt = listView1.SelectedItems[0];
            }
            int result = -1;
            ListViewItem.ListViewSubItem listViewSubItem = null;
            try
            {
                if (itemAtPt != null)
                {
                    int lastIndex = itemAtPt.SubItems.Count - 1;
                    // The loop starts at 1 because for subitem 0 this message reports the whole
                    // row's bounds rather than the first column's. Example with columns spanning
                    // 0-100, 100-250, 250-330 and 330-400: x=340 misses subitems 1 and 2 and falls
                    // in 3, so 3 is returned.
                    for (int i = 1; i <= lastIndex; i++)
                    {
                        listViewSubItem = itemAtPt.SubItems[i];
                        rect = new RECT();
                        // left = 0 asks for full bounds, and top names the subitem. The list view
                        // overwrites all four fields with the result.
                        rect.top = i;
                        rect.left = 0;
                        SendMessage(listView1.Handle, LVM_GETSUBITEMRECT, itemAtPt.Index, ref rect);
                        // A point left of a subitem's left edge can only be in the first column.
                        // In practice this is decided on the first pass, where i = 1.
                        if (pt.X < rect.left)
                        {
                            listViewSubItem = itemAtPt.SubItems[0];
                            result = 0;
                            break;
                        }
                        if (pt.X >= rect.left && pt.X <= rect.right)
                        {
                            result = i;
                            break;
                        }
                        // Clearing the subitem here means a point right of the last column leaves
                        // it null, and the check below turns that into -1.
                        listViewSubItem = null;
                    }
                }
                if (listViewSubItem == null || itemAtPt == null)
                {
                    result = -1;
                }
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }


        /// <summary>
        /// The RECT is passed by reference so the list view can write the bounds back into the
        /// caller's struct.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, ref RECT lParam);

        /// <summary>
        /// Four ints in Win32 RECT order; the default sequential layout lets the native side read
        /// and write it directly.
        /// </summary>
        public  struct  RECT{
        	public int left, top, right, bottom;
        }
        

        /// <summary>
        /// Sets every row to yes, ignoring the per-style grouping used by single clicks.
        /// </summary>
        private void DeepStylesYesToAllBtn_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem itemCurr in DeepStylesListView.Items)
            {
                NewLateBinding.LateSetComplex(itemCurr.Tag, null, "ListAction", new object[]
                {
                    DeepStylesDialog.eListActions.eYesAction
                }, null, null, false, true);

                itemCurr.SubItems[(int)eListColumns.eActionColumn].Text = SafeLoadString("YesLiteral", "", "", "");
            }
        }

        /// <summary>
        /// Sets every row to no, ignoring the per-style grouping used by single clicks.
        /// </summary>
        private void DeepStylesNoToAllBtn_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem itemCurr in DeepStylesListView.Items)
            {
                NewLateBinding.LateSetComplex(itemCurr.Tag, null, "ListAction", new object[]
                {
                    DeepStylesDialog.eListActions.eNoAction
                }, null, null, false, true);

                itemCurr.SubItems[(int)eListColumns.eActionColumn].Text = SafeLoadString("NoLiteral", "", "", "");
            }
        }

        /// <summary>
        /// Marking the event handled keeps F1 from also reaching the default help handling.
        /// </summary>
        private void MyBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpButton_Click(sender, hlpevent);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The values are copied into locals because DisplayHelpTopic takes its arguments by ref.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            string helpFileName = Utilities.HelpFileName;
            string theTopic = HelpPage;
            Utilities.DisplayHelpTopic(ref helpFileName, ref theTopic);
        }

        /// <summary>
        /// Sorts the rows by the clicked column; a second click on the same column reverses the order.
        /// </summary>
        private void DeepStylesListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == lastColumnSorted)
            {
                columnSortOrder = columnSortOrder == FileListSortOrder.Ascending ? FileListSortOrder.Descending : FileListSortOrder.Ascending;
            }
            else
            {
                lastColumnSorted = e.Column;
                columnSortOrder = FileListSortOrder.Ascending;
            }
            // Assigning a new sorter makes the list view re-sort at once.
            DeepStylesListView.ListViewItemSorter = new ListViewItemComparer(e.Column, columnSortOrder == FileListSortOrder.Ascending);
        }

        /// <summary>
        /// Reads through StyleManager.StyleResources, not m_SlmResources. The arguments are copied
        /// into locals because Utilities.SafeLoadString takes them by ref.
        /// </summary>
        private static string SafeLoadString(string strName, [Optional, DefaultParameterValue("")] string item0, [Optional, DefaultParameterValue("")] string item1, [Optional, DefaultParameterValue("")] string item2)
        {
            ResourceManager resources = StyleManager.StyleResources;
            return Utilities.SafeLoadString(ref resources, ref strName, ref item0, ref item1, ref item2);
        }

        #endregion

        private enum FileListSortOrder
        {
            NoSort,
            Ascending,
            Descending
        }

        /// <summary>
        /// Orders rows by one column, compared as culture-sensitive text.
        /// </summary>
        public class ListViewItemComparer : IComparer
        {
            public ListViewItemComparer(int col, bool ascending)
            {
                this.col = col;
                this.ascending = ascending;
            }
            public int Compare(object x, object y)
            {
                int result;
                string xKey = string.Empty;
                string yKey = string.Empty;
                // The key joins the clicked column with every column to its left, right to left.
                // For col 2 the key is type + path + name, so rows with equal text in the clicked
                // column end up ordered by path and then name.
                for (int i = this.col; i >= 0; i--)
                {
                    xKey += ((ListViewItem)x).SubItems[i].Text;
                    yKey += ((ListViewItem)y).SubItems[i].Text;
                }
                if (this.ascending)
                {
                    result = string.Compare(xKey, yKey);
                }
                else
                {
                    // Descending order simply negates the ascending comparison.
                    result = 0 - string.Compare(xKey, yKey);
                }
                return result;
            }
            private int col;
            private bool ascending;
        }

        /// <summary>
        /// The values 0 to 3 match the order in which the headers are added in InitializeComponent,
        /// and are used directly as SubItems indexes.
        /// </summary>
        public enum eListColumns  : int
        {
            eNameColumn,
            ePathColumn,
            eTypeColumn,
            eActionColumn
        }

        /// <summary>
        /// Stored in each row tag's ListAction. The action column shows the YesLiteral or NoLiteral
        /// resource text for it.
        /// </summary>
        public enum eListActions : int
        {
            eYesAction,
            eNoAction
        }
    }
}
