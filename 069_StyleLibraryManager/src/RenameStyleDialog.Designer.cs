using Microsoft.VisualBasic.CompilerServices;

namespace StyleLibraryManager
{
    public partial class RenameStyleDialog : global::System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        [global::System.Runtime.CompilerServices.AccessedThroughProperty("CurrentNameLabel")]
        private global::System.Windows.Forms.Label _CurrentNameLabel;
        [global::System.Runtime.CompilerServices.AccessedThroughProperty("CurrentNameTextBox")]
        private global::System.Windows.Forms.TextBox _CurrentNameTextBox;
        [global::System.Runtime.CompilerServices.AccessedThroughProperty("NewNameLabel")]
        private global::System.Windows.Forms.Label _NewNameLabel;
        [global::System.Runtime.CompilerServices.AccessedThroughProperty("NewNameTextBox")]
        private global::System.Windows.Forms.TextBox _NewNameTextBox;
        [global::System.Runtime.CompilerServices.AccessedThroughProperty("HelpButton")]
        private global::System.Windows.Forms.Button _HelpButton;
        [global::System.Runtime.CompilerServices.AccessedThroughProperty("OKButton")]
        private global::System.Windows.Forms.Button _OKButton;
        [global::System.Runtime.CompilerServices.AccessedThroughProperty("CancelButton")]
        private global::System.Windows.Forms.Button _CancelButton;
        [global::System.Runtime.CompilerServices.AccessedThroughProperty("ToolTip1")]
        private global::System.Windows.Forms.ToolTip _ToolTip1;

        public RenameStyleDialog()
        {
            base.Load += new global::System.EventHandler(Dialog_Load);
            base.HelpRequested += new global::System.Windows.Forms.HelpEventHandler(MyBase_HelpRequested);
            base.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(Dialog_Closing);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Autodesk.AutodeskInventor.StyleManager.Utilities.CurrentLocaleName);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Autodesk.AutodeskInventor.StyleManager.Utilities.CurrentLocaleName);
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal virtual global::System.Windows.Forms.Label CurrentNameLabel
        {
            get
            {
                return _CurrentNameLabel;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _CurrentNameLabel = value;
            }
        }

        public virtual global::System.Windows.Forms.TextBox CurrentNameTextBox
        {
            get
            {
                return _CurrentNameTextBox;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _CurrentNameTextBox = value;
            }
        }

        internal virtual global::System.Windows.Forms.Label NewNameLabel
        {
            get
            {
                return _NewNameLabel;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NewNameLabel = value;
            }
        }

        public virtual global::System.Windows.Forms.TextBox NewNameTextBox
        {
            get
            {
                return _NewNameTextBox;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NewNameTextBox = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button HelpButton
        {
            get
            {
                return _HelpButton;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler value_HelpButton_Click = HelpButton_Click;
                global::System.Windows.Forms.Button _HelpButton_local = _HelpButton;
                if (_HelpButton_local is not null)
                {
                    _HelpButton_local.Click -= value_HelpButton_Click;
                }

                _HelpButton = value;
                _HelpButton_local = _HelpButton;
                if (_HelpButton_local is not null)
                {
                    _HelpButton_local.Click += value_HelpButton_Click;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Button OKButton
        {
            get
            {
                return _OKButton;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _OKButton = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button CancelButton
        {
            get
            {
                return _CancelButton;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _CancelButton = value;
            }
        }

        internal virtual global::System.Windows.Forms.ToolTip ToolTip1
        {
            get
            {
                return _ToolTip1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ToolTip1 = value;
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.Resources.ResourceManager(typeof(RenameStyleDialog));
            CurrentNameLabel = new System.Windows.Forms.Label();
            CurrentNameTextBox = new System.Windows.Forms.TextBox();
            NewNameLabel = new System.Windows.Forms.Label();
            NewNameTextBox = new System.Windows.Forms.TextBox();
            HelpButton = new System.Windows.Forms.Button();
            OKButton = new System.Windows.Forms.Button();
            CancelButton = new System.Windows.Forms.Button();
            ToolTip1 = new System.Windows.Forms.ToolTip(components);
            SuspendLayout();
            // 
            // CurrentNameLabel
            // 
            CurrentNameLabel.AccessibleDescription = resources.GetString("CurrentNameLabel.AccessibleDescription");
            CurrentNameLabel.AccessibleName = resources.GetString("CurrentNameLabel.AccessibleName");
            CurrentNameLabel.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("CurrentNameLabel.Anchor"));
            CurrentNameLabel.AutoSize = Conversions.ToBoolean(resources.GetObject("CurrentNameLabel.AutoSize"));
            CurrentNameLabel.CausesValidation = false;
            CurrentNameLabel.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("CurrentNameLabel.Dock"));
            CurrentNameLabel.Enabled = Conversions.ToBoolean(resources.GetObject("CurrentNameLabel.Enabled"));
            CurrentNameLabel.Font = (System.Drawing.Font)resources.GetObject("CurrentNameLabel.Font");
            CurrentNameLabel.Image = (System.Drawing.Image)resources.GetObject("CurrentNameLabel.Image");
            CurrentNameLabel.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("CurrentNameLabel.ImageAlign"));
            CurrentNameLabel.ImageIndex = Conversions.ToInteger(resources.GetObject("CurrentNameLabel.ImageIndex"));
            CurrentNameLabel.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("CurrentNameLabel.ImeMode"));
            CurrentNameLabel.Location = (System.Drawing.Point)(resources.GetObject("CurrentNameLabel.Location") ?? default(System.Drawing.Point));
            CurrentNameLabel.Name = "CurrentNameLabel";
            CurrentNameLabel.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("CurrentNameLabel.RightToLeft"));
            CurrentNameLabel.Size = (System.Drawing.Size)(resources.GetObject("CurrentNameLabel.Size") ?? default(System.Drawing.Size));
            CurrentNameLabel.TabIndex = Conversions.ToInteger(resources.GetObject("CurrentNameLabel.TabIndex"));
            CurrentNameLabel.Text = resources.GetString("CurrentNameLabel.Text");
            CurrentNameLabel.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("CurrentNameLabel.TextAlign"));
            ToolTip1.SetToolTip(CurrentNameLabel, resources.GetString("CurrentNameLabel.ToolTip"));
            CurrentNameLabel.Visible = Conversions.ToBoolean(resources.GetObject("CurrentNameLabel.Visible"));
            // 
            // CurrentNameTextBox
            // 
            CurrentNameTextBox.AccessibleDescription = resources.GetString("CurrentNameTextBox.AccessibleDescription");
            CurrentNameTextBox.AccessibleName = resources.GetString("CurrentNameTextBox.AccessibleName");
            CurrentNameTextBox.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.Anchor"));
            CurrentNameTextBox.AutoSize = Conversions.ToBoolean(resources.GetObject("CurrentNameTextBox.AutoSize"));
            CurrentNameTextBox.BackgroundImage = (System.Drawing.Image)resources.GetObject("CurrentNameTextBox.BackgroundImage");
            CurrentNameTextBox.CausesValidation = false;
            CurrentNameTextBox.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.Dock"));
            CurrentNameTextBox.Enabled = Conversions.ToBoolean(resources.GetObject("CurrentNameTextBox.Enabled"));
            CurrentNameTextBox.Font = (System.Drawing.Font)resources.GetObject("CurrentNameTextBox.Font");
            CurrentNameTextBox.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.ImeMode"));
            CurrentNameTextBox.Location = (System.Drawing.Point)(resources.GetObject("CurrentNameTextBox.Location") ?? default(System.Drawing.Point));
            CurrentNameTextBox.MaxLength = Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.MaxLength"));
            CurrentNameTextBox.Multiline = Conversions.ToBoolean(resources.GetObject("CurrentNameTextBox.Multiline"));
            CurrentNameTextBox.Name = "CurrentNameTextBox";
            CurrentNameTextBox.PasswordChar = Conversions.ToChar(resources.GetObject("CurrentNameTextBox.PasswordChar"));
            CurrentNameTextBox.ReadOnly = true;
            CurrentNameTextBox.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.RightToLeft"));
            CurrentNameTextBox.ScrollBars = (System.Windows.Forms.ScrollBars)Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.ScrollBars"));
            CurrentNameTextBox.Size = (System.Drawing.Size)(resources.GetObject("CurrentNameTextBox.Size") ?? default(System.Drawing.Size));
            CurrentNameTextBox.TabIndex = Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.TabIndex"));
            CurrentNameTextBox.Text = resources.GetString("CurrentNameTextBox.Text");
            CurrentNameTextBox.TextAlign = (System.Windows.Forms.HorizontalAlignment)Conversions.ToInteger(resources.GetObject("CurrentNameTextBox.TextAlign"));
            ToolTip1.SetToolTip(CurrentNameTextBox, resources.GetString("CurrentNameTextBox.ToolTip"));
            CurrentNameTextBox.Visible = Conversions.ToBoolean(resources.GetObject("CurrentNameTextBox.Visible"));
            CurrentNameTextBox.WordWrap = Conversions.ToBoolean(resources.GetObject("CurrentNameTextBox.WordWrap"));
            // 
            // NewNameLabel
            // 
            NewNameLabel.AccessibleDescription = resources.GetString("NewNameLabel.AccessibleDescription");
            NewNameLabel.AccessibleName = resources.GetString("NewNameLabel.AccessibleName");
            NewNameLabel.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("NewNameLabel.Anchor"));
            NewNameLabel.AutoSize = Conversions.ToBoolean(resources.GetObject("NewNameLabel.AutoSize"));
            NewNameLabel.CausesValidation = false;
            NewNameLabel.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("NewNameLabel.Dock"));
            NewNameLabel.Enabled = Conversions.ToBoolean(resources.GetObject("NewNameLabel.Enabled"));
            NewNameLabel.Font = (System.Drawing.Font)resources.GetObject("NewNameLabel.Font");
            NewNameLabel.Image = (System.Drawing.Image)resources.GetObject("NewNameLabel.Image");
            NewNameLabel.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("NewNameLabel.ImageAlign"));
            NewNameLabel.ImageIndex = Conversions.ToInteger(resources.GetObject("NewNameLabel.ImageIndex"));
            NewNameLabel.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("NewNameLabel.ImeMode"));
            NewNameLabel.Location = (System.Drawing.Point)(resources.GetObject("NewNameLabel.Location") ?? default(System.Drawing.Point));
            NewNameLabel.Name = "NewNameLabel";
            NewNameLabel.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("NewNameLabel.RightToLeft"));
            NewNameLabel.Size = (System.Drawing.Size)(resources.GetObject("NewNameLabel.Size") ?? default(System.Drawing.Size));
            NewNameLabel.TabIndex = Conversions.ToInteger(resources.GetObject("NewNameLabel.TabIndex"));
            NewNameLabel.Text = resources.GetString("NewNameLabel.Text");
            NewNameLabel.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("NewNameLabel.TextAlign"));
            ToolTip1.SetToolTip(NewNameLabel, resources.GetString("NewNameLabel.ToolTip"));
            NewNameLabel.Visible = Conversions.ToBoolean(resources.GetObject("NewNameLabel.Visible"));
            // 
            // NewNameTextBox
            // 
            NewNameTextBox.AccessibleDescription = resources.GetString("NewNameTextBox.AccessibleDescription");
            NewNameTextBox.AccessibleName = resources.GetString("NewNameTextBox.AccessibleName");
            NewNameTextBox.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("NewNameTextBox.Anchor"));
            NewNameTextBox.AutoSize = Conversions.ToBoolean(resources.GetObject("NewNameTextBox.AutoSize"));
            NewNameTextBox.BackgroundImage = (System.Drawing.Image)resources.GetObject("NewNameTextBox.BackgroundImage");
            NewNameTextBox.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("NewNameTextBox.Dock"));
            NewNameTextBox.Enabled = Conversions.ToBoolean(resources.GetObject("NewNameTextBox.Enabled"));
            NewNameTextBox.Font = (System.Drawing.Font)resources.GetObject("NewNameTextBox.Font");
            NewNameTextBox.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("NewNameTextBox.ImeMode"));
            NewNameTextBox.Location = (System.Drawing.Point)(resources.GetObject("NewNameTextBox.Location") ?? default(System.Drawing.Point));
            NewNameTextBox.MaxLength = Conversions.ToInteger(resources.GetObject("NewNameTextBox.MaxLength"));
            NewNameTextBox.Multiline = Conversions.ToBoolean(resources.GetObject("NewNameTextBox.Multiline"));
            NewNameTextBox.Name = "NewNameTextBox";
            NewNameTextBox.PasswordChar = Conversions.ToChar(resources.GetObject("NewNameTextBox.PasswordChar"));
            NewNameTextBox.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("NewNameTextBox.RightToLeft"));
            NewNameTextBox.ScrollBars = (System.Windows.Forms.ScrollBars)Conversions.ToInteger(resources.GetObject("NewNameTextBox.ScrollBars"));
            NewNameTextBox.Size = (System.Drawing.Size)(resources.GetObject("NewNameTextBox.Size") ?? default(System.Drawing.Size));
            NewNameTextBox.TabIndex = Conversions.ToInteger(resources.GetObject("NewNameTextBox.TabIndex"));
            NewNameTextBox.Text = resources.GetString("NewNameTextBox.Text");
            NewNameTextBox.TextAlign = (System.Windows.Forms.HorizontalAlignment)Conversions.ToInteger(resources.GetObject("NewNameTextBox.TextAlign"));
            ToolTip1.SetToolTip(NewNameTextBox, resources.GetString("NewNameTextBox.ToolTip"));
            NewNameTextBox.Visible = Conversions.ToBoolean(resources.GetObject("NewNameTextBox.Visible"));
            NewNameTextBox.WordWrap = Conversions.ToBoolean(resources.GetObject("NewNameTextBox.WordWrap"));
            // 
            // HelpButton
            // 
            HelpButton.AccessibleDescription = resources.GetString("HelpButton.AccessibleDescription");
            HelpButton.AccessibleName = resources.GetString("HelpButton.AccessibleName");
            HelpButton.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("HelpButton.Anchor"));
            HelpButton.BackgroundImage = (System.Drawing.Image)resources.GetObject("HelpButton.BackgroundImage");
            HelpButton.CausesValidation = false;
            HelpButton.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("HelpButton.Dock"));
            HelpButton.Enabled = Conversions.ToBoolean(resources.GetObject("HelpButton.Enabled"));
            HelpButton.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("HelpButton.FlatStyle"));
            HelpButton.Font = (System.Drawing.Font)resources.GetObject("HelpButton.Font");
            HelpButton.Image = (System.Drawing.Image)resources.GetObject("HelpButton.Image");
            HelpButton.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("HelpButton.ImageAlign"));
            HelpButton.ImageIndex = Conversions.ToInteger(resources.GetObject("HelpButton.ImageIndex"));
            HelpButton.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("HelpButton.ImeMode"));
            HelpButton.Location = (System.Drawing.Point)(resources.GetObject("HelpButton.Location") ?? default(System.Drawing.Point));
            HelpButton.Name = "HelpButton";
            HelpButton.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("HelpButton.RightToLeft"));
            HelpButton.Size = (System.Drawing.Size)(resources.GetObject("HelpButton.Size") ?? default(System.Drawing.Size));
            HelpButton.TabIndex = Conversions.ToInteger(resources.GetObject("HelpButton.TabIndex"));
            HelpButton.Text = resources.GetString("HelpButton.Text");
            HelpButton.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("HelpButton.TextAlign"));
            ToolTip1.SetToolTip(HelpButton, resources.GetString("HelpButton.ToolTip"));
            HelpButton.Visible = Conversions.ToBoolean(resources.GetObject("HelpButton.Visible"));
            // 
            // OKButton
            // 
            OKButton.AccessibleDescription = resources.GetString("OKButton.AccessibleDescription");
            OKButton.AccessibleName = resources.GetString("OKButton.AccessibleName");
            OKButton.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("OKButton.Anchor"));
            OKButton.BackgroundImage = (System.Drawing.Image)resources.GetObject("OKButton.BackgroundImage");
            OKButton.CausesValidation = false;
            OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            OKButton.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("OKButton.Dock"));
            OKButton.Enabled = Conversions.ToBoolean(resources.GetObject("OKButton.Enabled"));
            OKButton.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("OKButton.FlatStyle"));
            OKButton.Font = (System.Drawing.Font)resources.GetObject("OKButton.Font");
            OKButton.Image = (System.Drawing.Image)resources.GetObject("OKButton.Image");
            OKButton.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("OKButton.ImageAlign"));
            OKButton.ImageIndex = Conversions.ToInteger(resources.GetObject("OKButton.ImageIndex"));
            OKButton.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("OKButton.ImeMode"));
            OKButton.Location = (System.Drawing.Point)(resources.GetObject("OKButton.Location") ?? default(System.Drawing.Point));
            OKButton.Name = "OKButton";
            OKButton.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("OKButton.RightToLeft"));
            OKButton.Size = (System.Drawing.Size)(resources.GetObject("OKButton.Size") ?? default(System.Drawing.Size));
            OKButton.TabIndex = Conversions.ToInteger(resources.GetObject("OKButton.TabIndex"));
            OKButton.Text = resources.GetString("OKButton.Text");
            OKButton.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("OKButton.TextAlign"));
            ToolTip1.SetToolTip(OKButton, resources.GetString("OKButton.ToolTip"));
            OKButton.Visible = Conversions.ToBoolean(resources.GetObject("OKButton.Visible"));
            // 
            // CancelButton
            // 
            CancelButton.AccessibleDescription = resources.GetString("CancelButton.AccessibleDescription");
            CancelButton.AccessibleName = resources.GetString("CancelButton.AccessibleName");
            CancelButton.Anchor = (System.Windows.Forms.AnchorStyles)Conversions.ToInteger(resources.GetObject("CancelButton.Anchor"));
            CancelButton.BackgroundImage = (System.Drawing.Image)resources.GetObject("CancelButton.BackgroundImage");
            CancelButton.CausesValidation = false;
            CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CancelButton.Dock = (System.Windows.Forms.DockStyle)Conversions.ToInteger(resources.GetObject("CancelButton.Dock"));
            CancelButton.Enabled = Conversions.ToBoolean(resources.GetObject("CancelButton.Enabled"));
            CancelButton.FlatStyle = (System.Windows.Forms.FlatStyle)Conversions.ToInteger(resources.GetObject("CancelButton.FlatStyle"));
            CancelButton.Font = (System.Drawing.Font)resources.GetObject("CancelButton.Font");
            CancelButton.Image = (System.Drawing.Image)resources.GetObject("CancelButton.Image");
            CancelButton.ImageAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("CancelButton.ImageAlign"));
            CancelButton.ImageIndex = Conversions.ToInteger(resources.GetObject("CancelButton.ImageIndex"));
            CancelButton.ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("CancelButton.ImeMode"));
            CancelButton.Location = (System.Drawing.Point)(resources.GetObject("CancelButton.Location") ?? default(System.Drawing.Point));
            CancelButton.Name = "CancelButton";
            CancelButton.RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("CancelButton.RightToLeft"));
            CancelButton.Size = (System.Drawing.Size)(resources.GetObject("CancelButton.Size") ?? default(System.Drawing.Size));
            CancelButton.TabIndex = Conversions.ToInteger(resources.GetObject("CancelButton.TabIndex"));
            CancelButton.Text = resources.GetString("CancelButton.Text");
            CancelButton.TextAlign = (System.Drawing.ContentAlignment)Conversions.ToInteger(resources.GetObject("CancelButton.TextAlign"));
            ToolTip1.SetToolTip(CancelButton, resources.GetString("CancelButton.ToolTip"));
            CancelButton.Visible = Conversions.ToBoolean(resources.GetObject("CancelButton.Visible"));
            // 
            // RenameStyleDialog
            // 
            AcceptButton = OKButton;
            AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            AccessibleName = resources.GetString("$this.AccessibleName");
            AutoScaleBaseSize = (System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize") ?? default(System.Drawing.Size));
            AutoScroll = Conversions.ToBoolean(resources.GetObject("$this.AutoScroll"));
            AutoScrollMargin = (System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin") ?? default(System.Drawing.Size));
            AutoScrollMinSize = (System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize") ?? default(System.Drawing.Size));
            BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            base.CancelButton = CancelButton;
            CausesValidation = false;
            ClientSize = (System.Drawing.Size)(resources.GetObject("$this.ClientSize") ?? default(System.Drawing.Size));
            Controls.Add(CancelButton);
            Controls.Add(OKButton);
            Controls.Add(HelpButton);
            Controls.Add(NewNameTextBox);
            Controls.Add(CurrentNameTextBox);
            Controls.Add(NewNameLabel);
            Controls.Add(CurrentNameLabel);
            Enabled = Conversions.ToBoolean(resources.GetObject("$this.Enabled"));
            Font = (System.Drawing.Font)resources.GetObject("$this.Font");
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            ImeMode = (System.Windows.Forms.ImeMode)Conversions.ToInteger(resources.GetObject("$this.ImeMode"));
            Location = (System.Drawing.Point)(resources.GetObject("$this.Location") ?? default(System.Drawing.Point));
            MaximizeBox = false;
            MaximumSize = (System.Drawing.Size)(resources.GetObject("$this.MaximumSize") ?? default(System.Drawing.Size));
            MinimizeBox = false;
            MinimumSize = (System.Drawing.Size)(resources.GetObject("$this.MinimumSize") ?? default(System.Drawing.Size));
            Name = "RenameStyleDialog";
            RightToLeft = (System.Windows.Forms.RightToLeft)Conversions.ToInteger(resources.GetObject("$this.RightToLeft"));
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = (System.Windows.Forms.FormStartPosition)Conversions.ToInteger(resources.GetObject("$this.StartPosition"));
            Text = resources.GetString("$this.Text");
            ToolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            ResumeLayout(false);
        }
    }
}
