/*
 * Shows a resizable dialog where the user reviews a grid of subassemblies, edits each substitute
 * part name, picks where each file will go, and confirms. Data moves in and out through events.
 * Load raises CreateSubstitutesRefresh so a subscriber can fill the grid and the existing LOD name
 * list. OK raises CreateSubstitutesPerform once every check passes, and closing raises
 * CreateSubstitutesFinished. Per-row state lives in cell Tags: column 0 holds a file path whose
 * directory is taken up to its last separator, column 1 holds the name before the last Apply, and
 * column 2 holds a location mode of 0, 1 or 2 that equals the index of the matching entry in the
 * file location menu. ValidateLODName, ValidateDirPaths and ValidateFileNames recolour what they
 * check and are rerun after each edit that can change their result.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AssemblyBonusTools
{
    /// <summary>
    /// Every control property's setter rewires that control's event handlers when the field is
    /// replaced. The assignments in InitializeComponent are therefore what subscribe the handlers,
    /// so the state those handlers read must exist before it runs.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal class CreateSubstitutesForm : ASTBaseForm
    {

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // components is created in InitializeComponent, so the null check covers disposing
                // a form whose setup never got that far.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                // The base Dispose sits in finally so the form's own resources are still released
                // if disposing the container throws.
                base.Dispose(disposing);
            }
        }
        /// <summary>
        /// Builds and lays out every control. Each control is assigned through its property before
        /// its Text or Checked values are set, so those later assignments can already fire
        /// txtLODName_TextChanged, txtSuffix_TextChanged and cbSuffix_CheckedChanged. The load
        /// handler resets btnApply for this reason. The starting state the handlers assume is set
        /// here: suffix box ticked with the prefix box disabled, source path menu item checked,
        /// Apply and Revert disabled. CancelButton makes Esc act like a click on btnCancel.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dgvCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateSubstitutesForm));
            dgvSubAssembly = new System.Windows.Forms.DataGridView();
            clmAssemblyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmSubstitutePartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmFileLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ctmFileLocation = new System.Windows.Forms.ContextMenuStrip(components);
            UserPathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            WorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            SourcePathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            btnCancel = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            gbNaming = new System.Windows.Forms.GroupBox();
            btnRevert = new System.Windows.Forms.Button();
            btnApply = new System.Windows.Forms.Button();
            txtSuffix = new System.Windows.Forms.TextBox();
            txtPrefix = new System.Windows.Forms.TextBox();
            cbSuffix = new System.Windows.Forms.CheckBox();
            cbPrefix = new System.Windows.Forms.CheckBox();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            txtLODName = new System.Windows.Forms.TextBox();
            ctmRemoveRow = new System.Windows.Forms.ContextMenuStrip(components);
            RemoveRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)dgvSubAssembly).BeginInit();
            ctmFileLocation.SuspendLayout();
            gbNaming.SuspendLayout();
            GroupBox1.SuspendLayout();
            ctmRemoveRow.SuspendLayout();
            SuspendLayout();
            // 
            // dgvSubAssembly
            // 
            dgvSubAssembly.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvSubAssembly.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dgvCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dgvCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dgvCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dgvCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dgvCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dgvCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvSubAssembly.ColumnHeadersDefaultCellStyle = dgvCellStyle1;
            dgvSubAssembly.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvSubAssembly.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { clmAssemblyName, clmSubstitutePartName, clmFileLocation });
            dgvSubAssembly.Location = new System.Drawing.Point(12, 12);
            dgvSubAssembly.Name = "dgvSubAssembly";
            dgvCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dgvCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dgvCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dgvCellStyle2.NullValue = "1";
            dgvCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dgvCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dgvCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvSubAssembly.RowHeadersDefaultCellStyle = dgvCellStyle2;
            dgvSubAssembly.RowHeadersWidth = 30;
            dgvSubAssembly.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgvSubAssembly.Size = new System.Drawing.Size(706, 258);
            dgvSubAssembly.TabIndex = 0;
            // 
            // clmAssemblyName
            // 
            clmAssemblyName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            clmAssemblyName.HeaderText = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_ASMNAME;
            clmAssemblyName.Name = "clmAssemblyName";
            clmAssemblyName.ReadOnly = true;
            clmAssemblyName.Width = 219;
            // 
            // clmSubstitutePartName
            // 
            clmSubstitutePartName.HeaderText = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_SUBPARTNAME;
            clmSubstitutePartName.Name = "clmSubstitutePartName";
            // 
            // clmFileLocation
            // 
            clmFileLocation.ContextMenuStrip = ctmFileLocation;
            clmFileLocation.HeaderText = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_FILELOCATION;
            clmFileLocation.Name = "clmFileLocation";
            clmFileLocation.ReadOnly = true;
            // 
            // ctmFileLocation
            // 
            ctmFileLocation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { UserPathToolStripMenuItem, WorkspaceToolStripMenuItem, SourcePathToolStripMenuItem });
            ctmFileLocation.Name = "ctmFileLocation";
            ctmFileLocation.Size = new System.Drawing.Size(133, 70);
            // 
            // UserPathToolStripMenuItem
            // 
            UserPathToolStripMenuItem.CheckOnClick = true;
            UserPathToolStripMenuItem.Name = "UserPathToolStripMenuItem";
            UserPathToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            UserPathToolStripMenuItem.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_USERPATH;
            // 
            // WorkspaceToolStripMenuItem
            // 
            WorkspaceToolStripMenuItem.CheckOnClick = true;
            WorkspaceToolStripMenuItem.Name = "WorkspaceToolStripMenuItem";
            WorkspaceToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            WorkspaceToolStripMenuItem.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_WORKSPACE;
            // 
            // SourcePathToolStripMenuItem
            // 
            SourcePathToolStripMenuItem.CheckOnClick = true;
            SourcePathToolStripMenuItem.Checked = true;
            SourcePathToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            SourcePathToolStripMenuItem.Name = "SourcePathToolStripMenuItem";
            SourcePathToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            SourcePathToolStripMenuItem.Text = AssemblyBonusTools.My.Resources.Resources.IDS_SOURCEPATH;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(588, 375);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(106, 27);
            btnCancel.TabIndex = 4;
            btnCancel.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CANCEL;
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOk.Location = new System.Drawing.Point(476, 375);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(106, 27);
            btnOk.TabIndex = 3;
            btnOk.Text = AssemblyBonusTools.My.Resources.Resources.IDS_OK;
            btnOk.UseVisualStyleBackColor = true;
            // 
            // gbNaming
            // 
            gbNaming.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            gbNaming.Controls.Add(btnRevert);
            gbNaming.Controls.Add(btnApply);
            gbNaming.Controls.Add(txtSuffix);
            gbNaming.Controls.Add(txtPrefix);
            gbNaming.Controls.Add(cbSuffix);
            gbNaming.Controls.Add(cbPrefix);
            gbNaming.Location = new System.Drawing.Point(12, 276);
            gbNaming.Name = "gbNaming";
            gbNaming.Size = new System.Drawing.Size(416, 97);
            gbNaming.TabIndex = 1;
            gbNaming.TabStop = false;
            gbNaming.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_NAMESCHM;
            // 
            // btnRevert
            // 
            btnRevert.Enabled = false;
            btnRevert.Location = new System.Drawing.Point(295, 58);
            btnRevert.Name = "btnRevert";
            btnRevert.Size = new System.Drawing.Size(106, 27);
            btnRevert.TabIndex = 5;
            btnRevert.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_REVERT;
            btnRevert.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            btnApply.Enabled = false;
            btnApply.Location = new System.Drawing.Point(183, 58);
            btnApply.Name = "btnApply";
            btnApply.Size = new System.Drawing.Size(106, 27);
            btnApply.TabIndex = 4;
            btnApply.Text = AssemblyBonusTools.My.Resources.Resources.IDS_APPLY;
            btnApply.UseVisualStyleBackColor = true;
            // 
            // txtSuffix
            // 
            txtSuffix.Location = new System.Drawing.Point(87, 65);
            txtSuffix.Name = "txtSuffix";
            txtSuffix.Size = new System.Drawing.Size(69, 20);
            txtSuffix.TabIndex = 3;
            txtSuffix.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_SUB;
            txtSuffix.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPrefix
            // 
            txtPrefix.Enabled = false;
            txtPrefix.Location = new System.Drawing.Point(87, 35);
            txtPrefix.Name = "txtPrefix";
            txtPrefix.Size = new System.Drawing.Size(69, 20);
            txtPrefix.TabIndex = 1;
            txtPrefix.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cbSuffix
            // 
            cbSuffix.AutoSize = true;
            cbSuffix.Checked = true;
            cbSuffix.CheckState = System.Windows.Forms.CheckState.Checked;
            cbSuffix.Location = new System.Drawing.Point(21, 65);
            cbSuffix.Name = "cbSuffix";
            cbSuffix.Size = new System.Drawing.Size(55, 17);
            cbSuffix.TabIndex = 2;
            cbSuffix.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_SUFFIX;
            cbSuffix.UseVisualStyleBackColor = true;
            // 
            // cbPrefix
            // 
            cbPrefix.AutoSize = true;
            cbPrefix.Location = new System.Drawing.Point(21, 35);
            cbPrefix.Name = "cbPrefix";
            cbPrefix.Size = new System.Drawing.Size(55, 17);
            cbPrefix.TabIndex = 0;
            cbPrefix.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_PREFFIX;
            cbPrefix.UseVisualStyleBackColor = true;
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            GroupBox1.Controls.Add(txtLODName);
            GroupBox1.Location = new System.Drawing.Point(476, 276);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new System.Drawing.Size(218, 55);
            GroupBox1.TabIndex = 2;
            GroupBox1.TabStop = false;
            GroupBox1.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_LODNAME;
            // 
            // txtLODName
            // 
            txtLODName.Location = new System.Drawing.Point(12, 19);
            txtLODName.Name = "txtLODName";
            txtLODName.Size = new System.Drawing.Size(200, 20);
            txtLODName.TabIndex = 0;
            txtLODName.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_SUBLOD1;
            // 
            // ctmRemoveRow
            // 
            ctmRemoveRow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { RemoveRowToolStripMenuItem });
            ctmRemoveRow.Name = "ctmRemoveRow";
            ctmRemoveRow.Size = new System.Drawing.Size(138, 26);
            // 
            // RemoveRowToolStripMenuItem
            // 
            RemoveRowToolStripMenuItem.Name = "RemoveRowToolStripMenuItem";
            RemoveRowToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            RemoveRowToolStripMenuItem.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_REMOVEROW;
            // 
            // btnHelp
            // 
            btnHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnHelp.BackgroundImage = AssemblyBonusTools.My.Resources.Resources.btnHelp_Image;
            btnHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnHelp.Location = new System.Drawing.Point(12, 375);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new System.Drawing.Size(25, 23);
            btnHelp.TabIndex = 5;
            btnHelp.UseVisualStyleBackColor = true;
            // 
            // CreateSubstitutesForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(731, 406);
            Controls.Add(dgvSubAssembly);
            Controls.Add(btnCancel);
            Controls.Add(GroupBox1);
            Controls.Add(gbNaming);
            Controls.Add(btnOk);
            Controls.Add(btnHelp);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(722, 355);
            Name = "CreateSubstitutesForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_DISPNAME;
            ((System.ComponentModel.ISupportInitialize)dgvSubAssembly).EndInit();
            ctmFileLocation.ResumeLayout(false);
            gbNaming.ResumeLayout(false);
            gbNaming.PerformLayout();
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ctmRemoveRow.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Backing fields for the control properties below. The rest of the class goes through the
        /// properties, whose setters keep handler subscriptions in step with the stored control.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("dgvSubAssembly")]
        private DataGridView _dgvSubAssembly;
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnCancel")]
        private System.Windows.Forms.Button _btnCancel;
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnOk")]
        private System.Windows.Forms.Button _btnOk;
        [System.Runtime.CompilerServices.AccessedThroughProperty("gbNaming")]
        private GroupBox _gbNaming;
        [System.Runtime.CompilerServices.AccessedThroughProperty("cbSuffix")]
        private CheckBox _cbSuffix;
        [System.Runtime.CompilerServices.AccessedThroughProperty("cbPrefix")]
        private CheckBox _cbPrefix;
        [System.Runtime.CompilerServices.AccessedThroughProperty("txtSuffix")]
        private TextBox _txtSuffix;
        [System.Runtime.CompilerServices.AccessedThroughProperty("txtPrefix")]
        private TextBox _txtPrefix;
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnRevert")]
        private System.Windows.Forms.Button _btnRevert;
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnApply")]
        private System.Windows.Forms.Button _btnApply;
        [System.Runtime.CompilerServices.AccessedThroughProperty("GroupBox1")]
        private GroupBox _GroupBox1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("txtLODName")]
        private TextBox _txtLODName;
        [System.Runtime.CompilerServices.AccessedThroughProperty("clmAssemblyName")]
        private DataGridViewTextBoxColumn _clmAssemblyName;
        [System.Runtime.CompilerServices.AccessedThroughProperty("clmSubstitutePartName")]
        private DataGridViewTextBoxColumn _clmSubstitutePartName;
        [System.Runtime.CompilerServices.AccessedThroughProperty("clmFileLocation")]
        private DataGridViewTextBoxColumn _clmFileLocation;
        [System.Runtime.CompilerServices.AccessedThroughProperty("ctmFileLocation")]
        private ContextMenuStrip _ctmFileLocation;
        [System.Runtime.CompilerServices.AccessedThroughProperty("UserPathToolStripMenuItem")]
        private ToolStripMenuItem _UserPathToolStripMenuItem;
        [System.Runtime.CompilerServices.AccessedThroughProperty("WorkspaceToolStripMenuItem")]
        private ToolStripMenuItem _WorkspaceToolStripMenuItem;
        [System.Runtime.CompilerServices.AccessedThroughProperty("SourcePathToolStripMenuItem")]
        private ToolStripMenuItem _SourcePathToolStripMenuItem;
        [System.Runtime.CompilerServices.AccessedThroughProperty("ctmRemoveRow")]
        private ContextMenuStrip _ctmRemoveRow;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RemoveRowToolStripMenuItem")]
        private ToolStripMenuItem _RemoveRowToolStripMenuItem;
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnHelp")]
        private System.Windows.Forms.Button _btnHelp;

        /// <summary>
        /// The setter detaches the six grid handlers from the old grid, stores the new grid, then
        /// attaches the handlers to it, so replacing the grid never leaves handlers on both or
        /// neither. Every control property with handlers follows this pattern; the ones without
        /// handlers only store the value.
        /// </summary>
        internal virtual DataGridView dgvSubAssembly
        {
            get
            {
                return _dgvSubAssembly;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                DataGridViewCellCancelEventHandler eventHandler = this.dgvSubAssembly_CellBeginEdit;
                DataGridViewRowPostPaintEventHandler eventHandler1 = this.dgvSubAssembly_RowPostPaint;
                MouseEventHandler eventHandler2 = this.dgvSubAssembly_MouseDown;
                MouseEventHandler eventHandler3 = this.dgvSubAssembly_MouseUp;
                MouseEventHandler eventHandler4 = this.dgvSubAssembly_MouseMove;
                DataGridViewCellEventHandler eventHandler5 = this.dgvSubAssembly_CellEndEdit;
                // On the first assignment from InitializeComponent the field is still null, so
                // there is nothing to detach.
                if (_dgvSubAssembly != null)
                {
                    _dgvSubAssembly.CellBeginEdit -= eventHandler;
                    _dgvSubAssembly.RowPostPaint -= eventHandler1;
                    _dgvSubAssembly.MouseDown -= eventHandler2;
                    _dgvSubAssembly.MouseUp -= eventHandler3;
                    _dgvSubAssembly.MouseMove -= eventHandler4;
                    _dgvSubAssembly.CellEndEdit -= eventHandler5;
                }

                _dgvSubAssembly = value;
                if (_dgvSubAssembly != null)
                {
                    _dgvSubAssembly.CellBeginEdit += eventHandler;
                    _dgvSubAssembly.RowPostPaint += eventHandler1;
                    _dgvSubAssembly.MouseDown += eventHandler2;
                    _dgvSubAssembly.MouseUp += eventHandler3;
                    _dgvSubAssembly.MouseMove += eventHandler4;
                    _dgvSubAssembly.CellEndEdit += eventHandler5;
                }
            }
        }

        /// <summary>
        /// Its Click closes the form, and because it is also the form's CancelButton, Esc reaches
        /// the same handler.
        /// </summary>
        internal virtual System.Windows.Forms.Button btnCancel
        {
            get
            {
                return _btnCancel;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.btnCancel_Click;
                if (_btnCancel != null)
                {
                    _btnCancel.Click -= eventHandler;
                }

                _btnCancel = value;
                if (_btnCancel != null)
                {
                    _btnCancel.Click += eventHandler;
                }
            }
        }

        /// <summary>
        /// Its Click runs the confirmation and the three validation steps in btnOk_Click.
        /// </summary>
        internal virtual System.Windows.Forms.Button btnOk
        {
            get
            {
                return _btnOk;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.btnOk_Click;
                if (_btnOk != null)
                {
                    _btnOk.Click -= eventHandler;
                }

                _btnOk = value;
                if (_btnOk != null)
                {
                    _btnOk.Click += eventHandler;
                }
            }
        }

        internal virtual GroupBox gbNaming
        {
            get
            {
                return _gbNaming;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gbNaming = value;
            }
        }

        /// <summary>
        /// Ticking or unticking enables txtSuffix to match and always enables Apply.
        /// </summary>
        internal virtual System.Windows.Forms.CheckBox cbSuffix
        {
            get
            {
                return _cbSuffix;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.cbSuffix_CheckedChanged;
                if (_cbSuffix != null)
                {
                    _cbSuffix.CheckedChanged -= eventHandler;
                }

                _cbSuffix = value;
                if (_cbSuffix != null)
                {
                    _cbSuffix.CheckedChanged += eventHandler;
                }
            }
        }

        /// <summary>
        /// Same wiring as cbSuffix, for txtPrefix.
        /// </summary>
        internal virtual System.Windows.Forms.CheckBox cbPrefix
        {
            get
            {
                return _cbPrefix;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.cbPrefix_CheckedChanged;
                if (_cbPrefix != null)
                {
                    _cbPrefix.CheckedChanged -= eventHandler;
                }

                _cbPrefix = value;
                if (_cbPrefix != null)
                {
                    _cbPrefix.CheckedChanged += eventHandler;
                }
            }
        }

        /// <summary>
        /// Each text change compares against the last applied suffix to decide whether Apply has
        /// anything to do.
        /// </summary>
        internal virtual TextBox txtSuffix
        {
            get
            {
                return _txtSuffix;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.txtSuffix_TextChanged;
                if (_txtSuffix != null)
                {
                    _txtSuffix.TextChanged -= eventHandler;
                }

                _txtSuffix = value;
                if (_txtSuffix != null)
                {
                    _txtSuffix.TextChanged += eventHandler;
                }
            }
        }

        internal virtual TextBox txtPrefix
        {
            get
            {
                return _txtPrefix;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.txtPrefix_TextChanged;
                if (_txtPrefix != null)
                {
                    _txtPrefix.TextChanged -= eventHandler;
                }

                _txtPrefix = value;
                if (_txtPrefix != null)
                {
                    _txtPrefix.TextChanged += eventHandler;
                }
            }
        }

        /// <summary>
        /// Revert undoes only the most recent Apply, using the names that Apply saved in column 1's
        /// Tags.
        /// </summary>
        internal virtual System.Windows.Forms.Button btnRevert
        {
            get
            {
                return _btnRevert;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.btnRevert_Click;
                if (_btnRevert != null)
                {
                    _btnRevert.Click -= eventHandler;
                }

                _btnRevert = value;
                if (_btnRevert != null)
                {
                    _btnRevert.Click += eventHandler;
                }
            }
        }

        internal virtual System.Windows.Forms.Button btnApply
        {
            get
            {
                return _btnApply;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.btnApply_Click;
                if (_btnApply != null)
                {
                    _btnApply.Click -= eventHandler;
                }

                _btnApply = value;
                if (_btnApply != null)
                {
                    _btnApply.Click += eventHandler;
                }
            }
        }

        internal virtual GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        /// <summary>
        /// Each text change reruns ValidateLODName, so the box turns red as soon as the name
        /// clashes with an existing one.
        /// </summary>
        internal virtual TextBox txtLODName
        {
            get
            {
                return _txtLODName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.txtLODName_TextChanged;
                if (_txtLODName != null)
                {
                    _txtLODName.TextChanged -= eventHandler;
                }

                _txtLODName = value;
                if (_txtLODName != null)
                {
                    _txtLODName.TextChanged += eventHandler;
                }
            }
        }

        internal virtual DataGridViewTextBoxColumn clmAssemblyName
        {
            get
            {
                return _clmAssemblyName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _clmAssemblyName = value;
            }
        }

        internal virtual DataGridViewTextBoxColumn clmSubstitutePartName
        {
            get
            {
                return _clmSubstitutePartName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _clmSubstitutePartName = value;
            }
        }

        /// <summary>
        /// Column index 2. Each cell's Tag holds the location mode (0 user path, 1 workspace, 2
        /// source path) that both validators branch on.
        /// </summary>
        internal virtual DataGridViewTextBoxColumn clmFileLocation
        {
            get
            {
                return _clmFileLocation;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _clmFileLocation = value;
            }
        }

        /// <summary>
        /// Items are, by index, user path, workspace and source path. That order lets a cell's
        /// location Tag be used directly as an item index. Item 1's Tag holds the workspace
        /// directory read by both validators.
        /// </summary>
        internal virtual ContextMenuStrip ctmFileLocation
        {
            get
            {
                return _ctmFileLocation;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ctmFileLocation = value;
            }
        }

        /// <summary>
        /// Click switches the selected rows to an editable user path.
        /// </summary>
        internal virtual ToolStripMenuItem UserPathToolStripMenuItem
        {
            get
            {
                return _UserPathToolStripMenuItem;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.UserPathToolStripMenuItem_Click;
                if (_UserPathToolStripMenuItem != null)
                {
                    _UserPathToolStripMenuItem.Click -= eventHandler;
                }

                _UserPathToolStripMenuItem = value;
                if (_UserPathToolStripMenuItem != null)
                {
                    _UserPathToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        internal virtual ToolStripMenuItem WorkspaceToolStripMenuItem
        {
            get
            {
                return _WorkspaceToolStripMenuItem;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.WorkspaceToolStripMenuItem_Click;
                if (_WorkspaceToolStripMenuItem != null)
                {
                    _WorkspaceToolStripMenuItem.Click -= eventHandler;
                }

                _WorkspaceToolStripMenuItem = value;
                if (_WorkspaceToolStripMenuItem != null)
                {
                    _WorkspaceToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        /// <summary>
        /// Click switches the selected rows back to the source path mode, the design-time default
        /// check.
        /// </summary>
        internal virtual ToolStripMenuItem SourcePathToolStripMenuItem
        {
            get
            {
                return _SourcePathToolStripMenuItem;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.SourcePathToolStripMenuItem_Click;
                if (_SourcePathToolStripMenuItem != null)
                {
                    _SourcePathToolStripMenuItem.Click -= eventHandler;
                }

                _SourcePathToolStripMenuItem = value;
                if (_SourcePathToolStripMenuItem != null)
                {
                    _SourcePathToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        /// <summary>
        /// Not attached at design time; dgvSubAssembly_MouseDown assigns it to the grid only for
        /// right presses over a cell or row header.
        /// </summary>
        internal virtual ContextMenuStrip ctmRemoveRow
        {
            get
            {
                return _ctmRemoveRow;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ctmRemoveRow = value;
            }
        }

        /// <summary>
        /// Click removes every selected row except the new-row placeholder.
        /// </summary>
        internal virtual ToolStripMenuItem RemoveRowToolStripMenuItem
        {
            get
            {
                return _RemoveRowToolStripMenuItem;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.RemoveRowToolStripMenuItem_Click;
                if (_RemoveRowToolStripMenuItem != null)
                {
                    _RemoveRowToolStripMenuItem.Click -= eventHandler;
                }

                _RemoveRowToolStripMenuItem = value;
                if (_RemoveRowToolStripMenuItem != null)
                {
                    _RemoveRowToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        /// <summary>
        /// Click raises CreateSubstitutesHelp and reports an error if a subscriber throws.
        /// </summary>
        internal virtual System.Windows.Forms.Button btnHelp
        {
            get
            {
                return _btnHelp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = this.btnHelp_Click;
                if (_btnHelp != null)
                {
                    _btnHelp.Click -= eventHandler;
                }

                _btnHelp = value;
                if (_btnHelp != null)
                {
                    _btnHelp.Click += eventHandler;
                }
            }
        }

        // events
        public delegate void CreateSubstitutesPerformEventHandler();
        public delegate void CreateSubstitutesRefreshEventHandler();
        public delegate void CreateSubstitutesFinishedEventHandler();
        public delegate void CreateSubstitutesHelpEventHandler();
        public delegate void SetStatusBarInfoEventHandler(bool arg);
        /// <summary>
        /// Set to true as soon as FormClosing runs and never cleared.
        /// </summary>
        private bool m_IsClosing;
        /// <summary>
        /// Written by ValidateFileNames through IsNameConflict; true when any row's target file
        /// already exists.
        /// </summary>
        private bool m_bNameConflict;
        /// <summary>
        /// LOD names that would clash, compared against the lowercased text of txtLODName.
        /// </summary>
        private ArrayList m_strExistingLODNames;
        /// <summary>
        /// The prefix and suffix text at the last Apply (or at load). Apply strips these from names
        /// before adding the new ones, and the text-changed handlers compare against them.
        /// </summary>
        private string m_strPrefix;
        private string m_strSuffix;
        /// <summary>
        /// Raised from btnOk_Click only after all three checks pass, immediately before the form
        /// closes.
        /// </summary>
        public event CreateSubstitutesPerformEventHandler CreateSubstitutesPerform;
        /// <summary>
        /// Raised once during Load, before the LOD name check runs against m_strExistingLODNames.
        /// </summary>
        public event CreateSubstitutesRefreshEventHandler CreateSubstitutesRefresh;
        /// <summary>
        /// Raised from FormClosing, so it fires whether the form closes through OK, Cancel, Esc or
        /// the title bar.
        /// </summary>
        public event CreateSubstitutesFinishedEventHandler CreateSubstitutesFinished;
        public event CreateSubstitutesHelpEventHandler CreateSubstitutesHelp;
        /// <summary>
        /// Raised on every mouse move over the grid: true over a row header, false anywhere else.
        /// </summary>
        public event SetStatusBarInfoEventHandler SetStatusBarInfo;


        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The list is created before InitializeComponent because setting txtLODName.Text there can
        /// already call ValidateLODName, which reads it. The anonymous FormClosing handler is added
        /// first, so on close the position is saved before CreateSubstitutesFinished is raised.
        /// </summary>
        public CreateSubstitutesForm() : base("AssemblyBonusToolsCreateSubstitutesForm")
        {
            this.FormClosing += delegate (object sender, FormClosingEventArgs e) { Form_UnLoad(); };
            this.Load += CreateSubstitutesForm_Load;
            this.FormClosing += CreateSubstitutesForm_FormClosing;
            this.HelpRequested += CreateSubstitutesForm_HelpRequested;
            m_bNameConflict = false;
            m_strExistingLODNames = new ArrayList();
            InitializeComponent();
        }
        /// <summary>
        /// Lets outside code see that closing has begun; it flips to true in the FormClosing
        /// handler and stays true.
        /// </summary>
        public bool IsClosing
        {
            get
            {
                return m_IsClosing;
            }
        }
        /// <summary>
        /// Public so outside code can read it. ValidateFileNames resets it to false at the start of
        /// each pass before setting it again.
        /// </summary>
        public bool IsNameConflict
        {
            get
            {
                return m_bNameConflict;
            }

            set
            {
                m_bNameConflict = value;
            }
        }
        /// <summary>
        /// Returns the form's own list, not a copy, so outside code can fill it. Entries only match
        /// if they are lower case, because ValidateLODName lowercases the text but Contains
        /// compares exactly.
        /// </summary>
        public ArrayList strExistingLODNames
        {
            get
            {
                return m_strExistingLODNames;
            }
        }
        /// <summary>
        /// Base form setup; any exception is swallowed so the dialog still opens.
        /// </summary>
        private void Form_Load()
        {
            try
            {
                InitBaseForm(true);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves the window position on close; failures are ignored so closing is never blocked.
        /// </summary>
        private void Form_UnLoad()
        {
            try
            {
                Saveposition();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Order matters here: base setup first, then the refresh event that fills the grid and the
        /// LOD list, then the LOD check against that list.
        /// </summary>
        private void CreateSubstitutesForm_Load(object sender, EventArgs e)
        {
            Form_Load();

            Populate();
            ValidateLODName();

            // Turning off the add row after population keeps a blank new row, with no Tags, out of
            // the loops that read every row.
            dgvSubAssembly.AllowUserToAddRows = false;
            dgvSubAssembly.ClearSelection();

            // Records the initial prefix and suffix as the last applied values. On the first
            // Apply, a name that already ends with the default suffix has it stripped before the
            // suffix is added again, rather than getting it twice.
            m_strPrefix = txtPrefix.Text.ToString();
            m_strSuffix = txtSuffix.Text.ToString();

            // The Checked and Text assignments in InitializeComponent can already have enabled
            // Apply, so it is disabled again once the snapshot matches the boxes.
            btnApply.Enabled = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A throwing subscriber is ignored; the grid keeps whatever rows were added before the
        /// exception.
        /// </summary>
        private void Populate()
        {
            try
            {
                CreateSubstitutesRefresh?.Invoke();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any exception from a CreateSubstitutesFinished subscriber is swallowed, so it can never
        /// cancel the close.
        /// </summary>
        private void CreateSubstitutesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                m_IsClosing = true;

                CreateSubstitutesFinished?.Invoke();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks for confirmation, then runs three checks in order and stops at the first failure
        /// with its message. A clashing LOD name comes first, then an unparsable directory, then a
        /// target file that already exists. Only when all pass is the perform event raised and the
        /// form closed. Any exception is swallowed and leaves the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid's row count is formatted into the question, so with four rows the
                // message quotes 4. The add row is off, so no placeholder row is counted.
                if (MessageBox.Show(string.Format(AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_CHOSENCRE, dgvSubAssembly.RowCount), AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // check for LODname
                    if (ValidateLODName() != false)
                    {
                        // ValidateLODName returned true, meaning the name is already in
                        // m_strExistingLODNames; focus moves to the box so it can be changed.
                        MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_SAMELODNAME, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtLODName.Focus();
                        return;
                    }

                    // A true result means building a DirectoryInfo threw for some row, and that
                    // row's location cell is now red.
                    if (ValidateDirPaths() != false)
                    {
                        MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_INVALIDPATH, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Runs after ValidateDirPaths, so user-typed directories are already absolute
                    // and end in a backslash when names are appended to them.
                    ValidateFileNames();
                    if (IsNameConflict)
                    {
                        MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_FILENAMEEXIST, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // The dialog stays open with focus on the grid so the red names can be
                        // edited.
                        dgvSubAssembly.Focus();
                    }
                    else
                    {

                        CreateSubstitutesPerform?.Invoke();
                        this.Close();
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Switches to cell selection while editing. CellEndEdit restores full-row selection, which
        /// the menu handlers need because they work on SelectedRows.
        /// </summary>
        private void dgvSubAssembly_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            dgvSubAssembly.SelectionMode = DataGridViewSelectionMode.CellSelect;
        }

        /// <summary>
        /// Draws a 1-based row number into each row header. Row index 0 is drawn as "1", 10 pixels
        /// right of and 6 pixels below the row's top-left corner. The header's selection colour is
        /// used when the row is selected.
        /// </summary>
        private void dgvSubAssembly_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            try
            {
                Color rowColor = dgvSubAssembly.RowHeadersDefaultCellStyle.ForeColor;

                if (dgvSubAssembly.Rows[e.RowIndex].Selected)
                    rowColor = dgvSubAssembly.RowHeadersDefaultCellStyle.SelectionForeColor;
                else
                    rowColor = dgvSubAssembly.RowHeadersDefaultCellStyle.ForeColor;

                SolidBrush brush = new SolidBrush(rowColor);
                e.Graphics.DrawString((e.RowIndex + 1).ToString(), e.InheritedRowStyle.Font, brush, e.RowBounds.Location.X + 10, e.RowBounds.Location.Y + 6);
                brush.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Makes sure the row under the pointer is selected before a right-click menu appears. If
        /// nothing is selected, the row is added. If other rows are selected but not this one, the
        /// selection is replaced by it. If it is already selected, the multi-row selection is kept
        /// so Remove Row acts on all of them.
        /// </summary>
        private void dgvSubAssembly_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridView.HitTestInfo info = dgvSubAssembly.HitTest(e.X, e.Y);
                // The | binds tighter than &&, so this reads as right button and (cell or row
                // header).
                if ((e.Button == MouseButtons.Right) && (info.Type == DataGridViewHitTestType.Cell) | (info.Type == DataGridViewHitTestType.RowHeader))
                {
                    int iCurrentRow = info.RowIndex;
                    DataGridViewRow dgvRow = dgvSubAssembly.Rows[iCurrentRow];
                    if (iCurrentRow >= 0)
                    {
                        if (dgvSubAssembly.SelectedRows.Count == 0)
                        {
                            dgvRow.Selected = true;
                        }
                        else if (!dgvSubAssembly.SelectedRows.Contains(dgvRow))
                        {
                            dgvSubAssembly.ClearSelection();
                            dgvRow.Selected = true;
                        }
                    }
                    dgvSubAssembly.ContextMenuStrip = ctmRemoveRow;
                }
                else
                {
                    // Any other press detaches the remove-row menu, so it only appears over rows.
                    dgvSubAssembly.ContextMenuStrip = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// On a right click over a cell, sets the location menu's check marks to reflect the
        /// selection. All marks are cleared first. The item whose index equals the first selected
        /// row's Tag is then checked only if every selected row shares that Tag. Tags 2 and 2 check
        /// the source path item, while tags 0 and 2 leave all items unchecked.
        /// </summary>
        private void dgvSubAssembly_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridView.HitTestInfo info = dgvSubAssembly.HitTest(e.X, e.Y);
                if ((e.Button == MouseButtons.Right) && (info.Type == DataGridViewHitTestType.Cell))
                {
                    // reset other file locations
                    foreach (ToolStripMenuItem mnu in ctmFileLocation.Items)
                    {
                        if (mnu.CheckState == CheckState.Checked)
                            mnu.CheckState = CheckState.Unchecked;
                    }

                    bool otherLocations = false;
                    // Compares each selected row, from the last down to index 1, with row 0; one
                    // difference is enough to stop.
                    for (int i = dgvSubAssembly.SelectedRows.Count - 1; i >= 1; i -= 1)
                    {
                        if (dgvSubAssembly.SelectedRows[i].IsNewRow != true && Operators.ConditionalCompareObjectNotEqual(dgvSubAssembly.SelectedRows[0].Cells[2].Tag, dgvSubAssembly.SelectedRows[i].Cells[2].Tag, false))
                        {
                            otherLocations = true;
                            break;
                        }
                    }

                    if (otherLocations == false)
                    {
                        // Relies on the location Tag being 0, 1 or 2, which is also the index of
                        // the matching menu item.
                        ToolStripMenuItem mnu = (ToolStripMenuItem)ctmFileLocation.Items[Conversions.ToInteger(dgvSubAssembly.SelectedRows[0].Cells[2].Tag)];
                        mnu.CheckState = CheckState.Checked;
                    }

                    // The workspace item is disabled while its Tag, the workspace directory used
                    // by the validators, is an empty string.
                    if (Operators.ConditionalCompareObjectEqual(ctmFileLocation.Items[1].Tag, "", false))
                    {
                        ctmFileLocation.Items[1].Enabled = false;
                    }
                    else
                    {
                        ctmFileLocation.Items[1].Enabled = true;
                    }
                }
            }
            catch
            {
            }
        }

        private void dgvSubAssembly_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridView.HitTestInfo info = dgvSubAssembly.HitTest(e.X, e.Y);
                if (info.Type == DataGridViewHitTestType.RowHeader)
                {
                    SetStatusBarInfo?.Invoke(true);
                }
                else
                {
                    SetStatusBarInfo?.Invoke(false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ends the cell-select mode begun in CellBeginEdit and rechecks the whole grid, since an
        /// edited name or user path can change both the directory result and whether the target
        /// file exists.
        /// </summary>
        private void dgvSubAssembly_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewCell cell = dgvSubAssembly.Rows[e.RowIndex].Cells[e.ColumnIndex];

                dgvSubAssembly.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

                ValidateDirPaths();
                ValidateFileNames();
            }
            catch
            {
            }
        }

        private void RemoveRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Walks SelectedRows from the end because each Remove shrinks that collection;
                // walking forward would skip rows.
                for (int i = dgvSubAssembly.SelectedRows.Count - 1; i >= 0; i -= 1)
                {
                    if (dgvSubAssembly.SelectedRows[i].IsNewRow != true)
                        dgvSubAssembly.Rows.Remove(dgvSubAssembly.SelectedRows[i]);
                }
            }
            catch
            {
            }
        }

        private void cbPrefix_CheckedChanged(object sender, EventArgs e)
        {
            // Any change of the box enables Apply, even unticking, because Apply is also what
            // strips a previously applied prefix.
            txtPrefix.Enabled = cbPrefix.Checked;
            btnApply.Enabled = true;
        }

        private void cbSuffix_CheckedChanged(object sender, EventArgs e)
        {
            txtSuffix.Enabled = cbSuffix.Checked;
            btnApply.Enabled = true;
        }
        private void txtPrefix_TextChanged(object sender, EventArgs e)
        {
            // With "X_" last applied, typing "X_2" enables Apply and deleting back to "X_"
            // disables it.
            btnApply.Enabled = (txtPrefix.Text.ToString() != m_strPrefix);
        }

        private void txtSuffix_TextChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = (txtSuffix.Text.ToString() != m_strSuffix);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Keeps the prefix and suffix in force before this Apply, so Revert can restore
                // them along with the names.
                txtPrefix.Tag = m_strPrefix;
                txtSuffix.Tag = m_strSuffix;

                int i;
                // Runs over every row, not just the selected ones.
                for (i = dgvSubAssembly.Rows.Count - 1; i >= 0; i += -1)
                {
                    // reset to original substitutename
                    var oriFileName = Conversions.ToString(dgvSubAssembly.Rows[i].Cells[1].Value);
                    if (oriFileName != null)
                    {
                        // Saves the name as it was before this Apply. Revert puts it back, which
                        // gives exactly one level of undo.
                        dgvSubAssembly.Rows[i].Cells[1].Tag = oriFileName;
                        // Only the last dot starts the extension, so "a.b.par" splits into "a.b"
                        // and ".par". With no dot, the whole name is the base and the extension is
                        // empty.
                        var dotPos = oriFileName.LastIndexOf(".");
                        if (dotPos < 0)
                        {
                            dotPos = oriFileName.Length;
                        }
                        var sFileName = oriFileName.Substring(0, dotPos);
                        var sExtension = oriFileName.Substring(dotPos);

                        // The old suffix is stripped whether or not the box is ticked now, so
                        // unticking and applying removes it. With old suffix "_A" and new suffix
                        // "_B" ticked, "Bracket_A.par" becomes "Bracket", then "Bracket_B", then
                        // "Bracket_B.par".
                        if (!string.IsNullOrEmpty(m_strSuffix) & sFileName.EndsWith(m_strSuffix))
                        {
                            sFileName = sFileName.Remove(sFileName.LastIndexOf(m_strSuffix));
                        }

                        if (cbSuffix.Checked)
                        {
                            sFileName = sFileName + txtSuffix.Text.ToString();
                        }

                        // The prefix is handled after the suffix; only the old prefix's length is
                        // cut from the start, and then the new one is prepended if ticked.
                        if (!string.IsNullOrEmpty(m_strPrefix) & sFileName.StartsWith(m_strPrefix))
                        {
                            sFileName = sFileName.Remove(0, m_strPrefix.Length);
                        }

                        if (cbPrefix.Checked)
                        {
                            sFileName = txtPrefix.Text.ToString() + sFileName;
                        }

                        dgvSubAssembly.Rows[i].Cells[1].Value = sFileName + sExtension;
                    }
                }

                // Every target path may have changed, so existence is checked again.
                ValidateFileNames();
                btnApply.Enabled = false;
                btnRevert.Enabled = true;
                // The new text becomes the last applied value used by the next Apply and by the
                // text-changed checks.
                m_strPrefix = txtPrefix.Text.ToString();
                m_strSuffix = txtSuffix.Text.ToString();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Restores the names saved by the latest Apply, and the prefix and suffix from before it.
        /// Each Apply overwrites the saved names, so only one step back is possible.
        /// </summary>
        private void btnRevert_Click(object sender, EventArgs e)
        {
            try
            {
                int i;
                for (i = dgvSubAssembly.Rows.Count - 1; i >= 0; i += -1)
                {
                    // reset to original substitutename
                    var oriFileName = Conversions.ToString(dgvSubAssembly.Rows[i].Cells[1].Tag);
                    // Rows whose Tag is still null keep their current name.
                    if (oriFileName != null)
                    {
                        dgvSubAssembly.Rows[i].Cells[1].Value = oriFileName;
                    }
                }
                ValidateFileNames();
                btnRevert.Enabled = false;
                // Apply is enabled again because the boxes still hold the text whose effect was
                // just undone.
                btnApply.Enabled = true;
                m_strPrefix = Conversions.ToString(txtPrefix.Tag);
                m_strSuffix = Conversions.ToString(txtSuffix.Tag);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Puts each selected row into user path mode with an editable cell seeded from the
        /// directory of its original file, trailing separator included. For example,
        /// "C:\Parts\Frame.asm" gives "C:\Parts\". Tag 0 makes the validators read the directory
        /// from this cell's value.
        /// </summary>
        private void UserPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvSubAssembly.SelectedRows.Count != 0)
                {
                    int i;
                    for (i = 0; i <= dgvSubAssembly.SelectedRows.Count - 1; i += 1)
                    {
                        DataGridViewRow row = dgvSubAssembly.SelectedRows[i];
                        string sFileName = Conversions.ToString(row.Cells[0].Tag);
                        // With no separator, pos is -1 and the seed is an empty string, which
                        // ValidateDirPaths later treats as the current directory.
                        int pos = sFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                        row.Cells[2].Value = sFileName.Substring(0, pos + 1);
                        row.Cells[2].ReadOnly = false;
                        row.Cells[2].Tag = 0;
                        ValidateFileNames();
                    }
                }
            }
            catch
            {
            }
        }

        private void SourcePathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvSubAssembly.SelectedRows.Count != 0)
                {
                    int i;
                    for (i = 0; i <= dgvSubAssembly.SelectedRows.Count - 1; i += 1)
                    {
                        DataGridViewRow row = dgvSubAssembly.SelectedRows[i];
                        // The cell only shows a label. With Tag 2 the validators take the
                        // directory from the row's original file path, not from this text.
                        row.Cells[2].Value = AssemblyBonusTools.My.Resources.Resources.IDS_SOURCEPATH;
                        row.Cells[2].ReadOnly = true;
                        row.Cells[2].Tag = 2;
                        ValidateFileNames();
                    }
                }
            }
            catch
            {
            }
        }

        private void WorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvSubAssembly.SelectedRows.Count != 0)
                {
                    int i;
                    for (i = 0; i <= dgvSubAssembly.SelectedRows.Count - 1; i += 1)
                    {
                        DataGridViewRow row = dgvSubAssembly.SelectedRows[i];
                        // Tag 1 makes the validators use the directory stored in the workspace
                        // menu item's Tag; the cell text is only a label.
                        row.Cells[2].Tag = 1;
                        row.Cells[2].Value = AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_WORKSPACE;
                        row.Cells[2].ReadOnly = true;
                        ValidateFileNames();
                    }
                }
            }
            catch
            {
            }
        }

        private void txtLODName_TextChanged(object sender, EventArgs e)
        {
            ValidateLODName();
        }
        /// <summary>
        /// A failure here tells the user the help could not be opened, unlike the silent F1 path
        /// below.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                CreateSubstitutesHelp?.Invoke();
            }
            catch
            {
                MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_CANTOPEN, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles F1 through HelpRequested by raising the same help event; failures are ignored.
        /// </summary>
        private void CreateSubstitutesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                CreateSubstitutesHelp?.Invoke();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds each row's target path from its location mode and turns the name red when a file
        /// already exists there. Mode 2 joins the original file's directory to the name, mode 1
        /// joins the workspace directory in menu item 1's Tag, and mode 0 joins the user path in
        /// the cell. No separator is inserted, so each directory must already end in one. An
        /// exception ends the pass, leaving later rows with their earlier colour.
        /// </summary>
        private void ValidateFileNames()
        {
            try
            {
                // Reset on each pass, so renaming away from a clash clears the flag on the next
                // check.
                IsNameConflict = false;

                foreach (DataGridViewRow row in dgvSubAssembly.Rows)
                {
                    string sFileName = null;
                    if (Conversions.ToInteger(row.Cells[2].Tag) == 2)
                    {
                        string sOrgFileName = Conversions.ToString(row.Cells[0].Tag);
                        int pos = sOrgFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                        // With an original path of "C:\Parts\Frame.asm" and the name "Frame2.asm",
                        // the target is "C:\Parts\Frame2.asm".
                        sFileName = Conversions.ToString(sOrgFileName.Substring(0, pos + 1) + row.Cells[1].Value);
                    }
                    else if (Conversions.ToInteger(row.Cells[2].Tag) == 1)
                    {
                        sFileName = Conversions.ToString(Operators.AddObject(ctmFileLocation.Items[1].Tag, row.Cells[1].Value));
                    }
                    else if (Conversions.ToInteger(row.Cells[2].Tag) == 0)
                    {
                        sFileName = Conversions.ToString(Operators.AddObject(row.Cells[2].Value, row.Cells[1].Value));
                    }

                    FileInfo fi = new FileInfo(sFileName);
                    if (fi.Exists == true)
                    {
                        row.Cells[1].Style.ForeColor = System.Drawing.Color.Red;
                        IsNameConflict = true;
                    }
                    else
                    {
                        row.Cells[1].Style.ForeColor = System.Drawing.Color.Black;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when the LOD name is already taken, meaning the check failed, and colours
        /// the box to match. The text is lowercased but the list is not, so "Sub" clashes with a
        /// stored "sub" but not with a stored "Sub".
        /// </summary>
        private bool ValidateLODName()
        {
            bool ValidateLODName = default;
            if (m_strExistingLODNames.Contains(txtLODName.Text.ToString().ToLower()))
            {
                txtLODName.ForeColor = Color.Red;
                ValidateLODName = true;
            }
            else
            {
                txtLODName.ForeColor = Color.Black;
                ValidateLODName = false;
            }
            return ValidateLODName;
        }

        /// <summary>
        /// Resolves each row's directory the same way ValidateFileNames does. Returns true only if
        /// building a DirectoryInfo threw; the loop stops at that row and it turns red. Existence
        /// is not checked, only that the path can be parsed. User paths (mode 0) are rewritten as
        /// absolute paths ending in a backslash, which lets ValidateFileNames append names
        /// directly.
        /// </summary>
        private bool ValidateDirPaths()
        {
            bool ValidateDirPaths = default;
            DataGridViewRow row = null;
            ValidateDirPaths = false;

            try
            {

                foreach (DataGridViewRow currentRowLoopVariable in dgvSubAssembly.Rows)
                {
                    row = currentRowLoopVariable;
                    string sDir = null;
                    if (Conversions.ToInteger(row.Cells[2].Tag) == 2)
                    {
                        string sOrgFileName = Conversions.ToString(row.Cells[0].Tag);
                        int pos = sOrgFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                        sDir = sOrgFileName.Substring(0, pos + 1);
                    }
                    else if (Conversions.ToInteger(row.Cells[2].Tag) == 1)
                    {
                        sDir = Conversions.ToString(ctmFileLocation.Items[1].Tag);
                    }
                    else if (Conversions.ToInteger(row.Cells[2].Tag) == 0)
                    {
                        sDir = Conversions.ToString(row.Cells[2].Value);
                    }

                    if (sDir != null)
                    {
                        sDir = sDir.Trim();
                    }

                    // A blank or whitespace-only path becomes ".", so an empty user path resolves
                    // to the process's current directory instead of failing.
                    if (string.IsNullOrEmpty(sDir))
                    {
                        sDir = ".";
                    }

                    DirectoryInfo di = new DirectoryInfo(sDir);

                    // Reset before each row's check, so a row fixed since the last failure is no
                    // longer red.
                    row.Cells[2].Style.ForeColor = Color.Black;

                    if (Conversions.ToInteger(row.Cells[2].Tag) == 0)
                    {
                        // With a current directory of "C:\Work", a typed " parts " becomes
                        // "C:\Work\parts\".
                        var sNewDir = di.FullName;
                        if (!sNewDir.EndsWith("\\"))
                        {
                            sNewDir = sNewDir + "\\";
                        }
                        row.Cells[2].Value = sNewDir;
                    }
                    ValidateDirPaths = false;
                }
            }
            catch
            {
                // row still refers to the row being checked when the exception was thrown, so that
                // row's location cell is the one marked.
                row.Cells[2].Style.ForeColor = Color.Red;
                ValidateDirPaths = true;
            }

            return ValidateDirPaths;
        }
    }
}
