/*
 * Shows a modal yes/no warning made of a label, an icon, a "do not ask" check box and two buttons,
 * with every layout, text and image value loaded from the form's localized resources. The Yes
 * button returns DialogResult.Yes and is the Enter default. The No button returns DialogResult.No
 * and also answers Escape.
 */
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using Autodesk.AutodeskInventor.StyleManager;
namespace StyleLibraryManager
{
	public class RenameWarningDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private CheckBox _DoNotAskCheckBox;

		internal virtual CheckBox DoNotAskCheckBox
		{
			get
			{
				return _DoNotAskCheckBox;
			}
			
			// Synchronized makes the setter lock on the form instance, so concurrent assignments
			// are serialized.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_DoNotAskCheckBox = value;
			}
		}
		private Button _YesButton;

		internal virtual Button YesButton
		{
			get
			{
				return _YesButton;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_YesButton = value;
			}
		}
		private Button _NoButton;

		internal virtual Button NoButton
		{
			get
			{
				return _NoButton;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_NoButton = value;
			}
		}
		private Label _WarningLabel;

		internal virtual Label WarningLabel
		{
			get
			{
				return _WarningLabel;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_WarningLabel = value;
			}
		}
		private PictureBox _WarningIcon;

		internal virtual PictureBox WarningIcon
		{
			get
			{
				return _WarningIcon;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_WarningIcon = value;
			}
		}
		
		public RenameWarningDialog() : base()
		{
			// Both cultures must be set before InitializeComponent, because its ResourceManager
			// picks localized strings by the thread's UI culture; the change stays on the calling
			// thread after the dialog closes.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Autodesk.AutodeskInventor.StyleManager.Utilities.CurrentLocaleName);
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Autodesk.AutodeskInventor.StyleManager.Utilities.CurrentLocaleName);
			InitializeComponent();
		}
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// Only managed disposal releases components; finalizer calls skip it.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		[DebuggerStepThrough()]private void InitializeComponent()
		{
			var resources = new System.Resources.ResourceManager(typeof(RenameWarningDialog));
			this.WarningLabel = new System.Windows.Forms.Label();
			this.WarningIcon = new System.Windows.Forms.PictureBox();
			this.DoNotAskCheckBox = new System.Windows.Forms.CheckBox();
			this.YesButton = new System.Windows.Forms.Button();
			this.NoButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// WarningLabel
			// 
			this.WarningLabel.AccessibleDescription = resources.GetString("WarningLabel.AccessibleDescription");
			this.WarningLabel.AccessibleName = resources.GetString("WarningLabel.AccessibleName");
			this.WarningLabel.Anchor = (AnchorStyles)Conversions.ToInteger(resources.GetObject("WarningLabel.Anchor"));
			this.WarningLabel.AutoSize = Conversions.ToBoolean(resources.GetObject("WarningLabel.AutoSize"));
			this.WarningLabel.CausesValidation = false;
			this.WarningLabel.Dock = (DockStyle)Conversions.ToInteger(resources.GetObject("WarningLabel.Dock"));
			this.WarningLabel.Enabled = Conversions.ToBoolean(resources.GetObject("WarningLabel.Enabled"));
			this.WarningLabel.Font = (Font)resources.GetObject("WarningLabel.Font");
			this.WarningLabel.Image = (Image)resources.GetObject("WarningLabel.Image");
			this.WarningLabel.ImageAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("WarningLabel.ImageAlign"));
			this.WarningLabel.ImageIndex = Conversions.ToInteger(resources.GetObject("WarningLabel.ImageIndex"));
			this.WarningLabel.ImeMode = (ImeMode)Conversions.ToInteger(resources.GetObject("WarningLabel.ImeMode"));
			this.WarningLabel.Location = (Point)(resources.GetObject("WarningLabel.Location") ?? new Point());
			this.WarningLabel.Name = "WarningLabel";
			this.WarningLabel.RightToLeft = (RightToLeft)Conversions.ToInteger(resources.GetObject("WarningLabel.RightToLeft"));
			this.WarningLabel.Size = (Size)(resources.GetObject("WarningLabel.Size") ?? new Size());
			this.WarningLabel.TabIndex = Conversions.ToInteger(resources.GetObject("WarningLabel.TabIndex"));
			this.WarningLabel.Text = resources.GetString("WarningLabel.Text");
			this.WarningLabel.TextAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("WarningLabel.TextAlign"));
			this.WarningLabel.Visible = Conversions.ToBoolean(resources.GetObject("WarningLabel.Visible"));
			// 
			// WarningIcon
			// 
			this.WarningIcon.AccessibleDescription = resources.GetString("WarningIcon.AccessibleDescription");
			this.WarningIcon.AccessibleName = resources.GetString("WarningIcon.AccessibleName");
			this.WarningIcon.Anchor = (AnchorStyles)Conversions.ToInteger(resources.GetObject("WarningIcon.Anchor"));
			this.WarningIcon.BackgroundImage = (Image)resources.GetObject("WarningIcon.BackgroundImage");
			this.WarningIcon.Dock = (DockStyle)Conversions.ToInteger(resources.GetObject("WarningIcon.Dock"));
			this.WarningIcon.Enabled = Conversions.ToBoolean(resources.GetObject("WarningIcon.Enabled"));
			this.WarningIcon.Font = (Font)resources.GetObject("WarningIcon.Font");
			this.WarningIcon.Image = (Image)resources.GetObject("WarningIcon.Image");
			this.WarningIcon.ImeMode = (ImeMode)Conversions.ToInteger(resources.GetObject("WarningIcon.ImeMode"));
			this.WarningIcon.Location = (Point)(resources.GetObject("WarningIcon.Location") ?? new Point());
			this.WarningIcon.Name = "WarningIcon";
			this.WarningIcon.RightToLeft = (RightToLeft)Conversions.ToInteger(resources.GetObject("WarningIcon.RightToLeft"));
			this.WarningIcon.Size = (Size)(resources.GetObject("WarningIcon.Size") ?? new Size());
			this.WarningIcon.SizeMode = (PictureBoxSizeMode)Conversions.ToInteger(resources.GetObject("WarningIcon.SizeMode"));
			this.WarningIcon.TabIndex = Conversions.ToInteger(resources.GetObject("WarningIcon.TabIndex"));
			this.WarningIcon.TabStop = false;
			this.WarningIcon.Text = resources.GetString("WarningIcon.Text");
			this.WarningIcon.Visible = Conversions.ToBoolean(resources.GetObject("WarningIcon.Visible"));
			// 
			// DoNotAskCheckBox
			// 
			this.DoNotAskCheckBox.AccessibleDescription = resources.GetString("DoNotAskCheckBox.AccessibleDescription");
			this.DoNotAskCheckBox.AccessibleName = resources.GetString("DoNotAskCheckBox.AccessibleName");
			this.DoNotAskCheckBox.Anchor = (AnchorStyles)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.Anchor"));
			this.DoNotAskCheckBox.Appearance = (Appearance)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.Appearance"));
			this.DoNotAskCheckBox.BackgroundImage = (Image)resources.GetObject("DoNotAskCheckBox.BackgroundImage");
			this.DoNotAskCheckBox.CausesValidation = false;
			this.DoNotAskCheckBox.CheckAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.CheckAlign"));
			this.DoNotAskCheckBox.Dock = (DockStyle)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.Dock"));
			this.DoNotAskCheckBox.Enabled = Conversions.ToBoolean(resources.GetObject("DoNotAskCheckBox.Enabled"));
			this.DoNotAskCheckBox.FlatStyle = (FlatStyle)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.FlatStyle"));
			this.DoNotAskCheckBox.Font = (Font)resources.GetObject("DoNotAskCheckBox.Font");
			this.DoNotAskCheckBox.Image = (Image)resources.GetObject("DoNotAskCheckBox.Image");
			this.DoNotAskCheckBox.ImageAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.ImageAlign"));
			this.DoNotAskCheckBox.ImageIndex = Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.ImageIndex"));
			this.DoNotAskCheckBox.ImeMode = (ImeMode)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.ImeMode"));
			this.DoNotAskCheckBox.Location = (Point)(resources.GetObject("DoNotAskCheckBox.Location") ?? new Point());
			this.DoNotAskCheckBox.Name = "DoNotAskCheckBox";
			this.DoNotAskCheckBox.RightToLeft = (RightToLeft)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.RightToLeft"));
			this.DoNotAskCheckBox.Size = (Size)(resources.GetObject("DoNotAskCheckBox.Size") ?? new Size());
			this.DoNotAskCheckBox.TabIndex = Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.TabIndex"));
			this.DoNotAskCheckBox.Text = resources.GetString("DoNotAskCheckBox.Text");
			this.DoNotAskCheckBox.TextAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("DoNotAskCheckBox.TextAlign"));
			this.DoNotAskCheckBox.Visible = Conversions.ToBoolean(resources.GetObject("DoNotAskCheckBox.Visible"));
			// 
			// YesButton
			// 
			this.YesButton.AccessibleDescription = resources.GetString("YesButton.AccessibleDescription");
			this.YesButton.AccessibleName = resources.GetString("YesButton.AccessibleName");
			this.YesButton.Anchor = (AnchorStyles)Conversions.ToInteger(resources.GetObject("YesButton.Anchor"));
			this.YesButton.BackgroundImage = (Image)resources.GetObject("YesButton.BackgroundImage");
			this.YesButton.CausesValidation = false;
			this.YesButton.DialogResult = DialogResult.Yes;
			this.YesButton.Dock = (DockStyle)Conversions.ToInteger(resources.GetObject("YesButton.Dock"));
			this.YesButton.Enabled = Conversions.ToBoolean(resources.GetObject("YesButton.Enabled"));
			this.YesButton.FlatStyle = (FlatStyle)Conversions.ToInteger(resources.GetObject("YesButton.FlatStyle"));
			this.YesButton.Font = (Font)resources.GetObject("YesButton.Font");
			this.YesButton.Image = (Image)resources.GetObject("YesButton.Image");
			this.YesButton.ImageAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("YesButton.ImageAlign"));
			this.YesButton.ImageIndex = Conversions.ToInteger(resources.GetObject("YesButton.ImageIndex"));
			this.YesButton.ImeMode = (ImeMode)Conversions.ToInteger(resources.GetObject("YesButton.ImeMode"));
			this.YesButton.Location = (Point)(resources.GetObject("YesButton.Location") ?? new Point());
			this.YesButton.Name = "YesButton";
			this.YesButton.RightToLeft = (RightToLeft)Conversions.ToInteger(resources.GetObject("YesButton.RightToLeft"));
			this.YesButton.Size = (Size)(resources.GetObject("YesButton.Size") ?? new Size());
			this.YesButton.TabIndex = Conversions.ToInteger(resources.GetObject("YesButton.TabIndex"));
			this.YesButton.Text = resources.GetString("YesButton.Text");
			this.YesButton.TextAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("YesButton.TextAlign"));
			this.YesButton.Visible = Conversions.ToBoolean(resources.GetObject("YesButton.Visible"));
			// 
			// NoButton
			// 
			this.NoButton.AccessibleDescription = resources.GetString("NoButton.AccessibleDescription");
			this.NoButton.AccessibleName = resources.GetString("NoButton.AccessibleName");
			this.NoButton.Anchor = (AnchorStyles)Conversions.ToInteger(resources.GetObject("NoButton.Anchor"));
			this.NoButton.BackgroundImage = (Image)resources.GetObject("NoButton.BackgroundImage");
			this.NoButton.CausesValidation = false;
			this.NoButton.DialogResult = DialogResult.No;
			this.NoButton.Dock = (DockStyle)Conversions.ToInteger(resources.GetObject("NoButton.Dock"));
			this.NoButton.Enabled = Conversions.ToBoolean(resources.GetObject("NoButton.Enabled"));
			this.NoButton.FlatStyle = (FlatStyle)Conversions.ToInteger(resources.GetObject("NoButton.FlatStyle"));
			this.NoButton.Font = (Font)resources.GetObject("NoButton.Font");
			this.NoButton.Image = (Image)resources.GetObject("NoButton.Image");
			this.NoButton.ImageAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("NoButton.ImageAlign"));
			this.NoButton.ImageIndex = Conversions.ToInteger(resources.GetObject("NoButton.ImageIndex"));
			this.NoButton.ImeMode = (ImeMode)Conversions.ToInteger(resources.GetObject("NoButton.ImeMode"));
			this.NoButton.Location = (Point)(resources.GetObject("NoButton.Location") ?? new Point());
			this.NoButton.Name = "NoButton";
			this.NoButton.RightToLeft = (RightToLeft)Conversions.ToInteger(resources.GetObject("NoButton.RightToLeft"));
			this.NoButton.Size = (Size)(resources.GetObject("NoButton.Size") ?? new Size());
			this.NoButton.TabIndex = Conversions.ToInteger(resources.GetObject("NoButton.TabIndex"));
			this.NoButton.Text = resources.GetString("NoButton.Text");
			this.NoButton.TextAlign = (ContentAlignment)Conversions.ToInteger(resources.GetObject("NoButton.TextAlign"));
			this.NoButton.Visible = Conversions.ToBoolean(resources.GetObject("NoButton.Visible"));
			// 
			// RenameWarningDialog
			// 
			this.AcceptButton = this.YesButton;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = (Size)(resources.GetObject("$this.AutoScaleBaseSize") ?? new Size());
			this.AutoScroll = Conversions.ToBoolean(resources.GetObject("$this.AutoScroll"));
			this.AutoScrollMargin = (Size)(resources.GetObject("$this.AutoScrollMargin") ?? new Size());
			this.AutoScrollMinSize = (Size)(resources.GetObject("$this.AutoScrollMinSize") ?? new Size());
			this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
			this.CancelButton = this.NoButton;
			this.CausesValidation = false;
			this.ClientSize = (Size)(resources.GetObject("$this.ClientSize") ?? new Size());
			this.Controls.Add(this.NoButton);
			this.Controls.Add(this.YesButton);
			this.Controls.Add(this.DoNotAskCheckBox);
			this.Controls.Add(this.WarningIcon);
			this.Controls.Add(this.WarningLabel);
			this.Enabled = Conversions.ToBoolean(resources.GetObject("$this.Enabled"));
			this.Font = (Font)resources.GetObject("$this.Font");
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.ImeMode = (ImeMode)Conversions.ToInteger(resources.GetObject("$this.ImeMode"));
			this.Location = (Point)(resources.GetObject("$this.Location") ?? new Point());
			this.MaximizeBox = false;
			this.MaximumSize = (Size)(resources.GetObject("$this.MaximumSize") ?? new Size());
			this.MinimizeBox = false;
			this.MinimumSize = (Size)(resources.GetObject("$this.MinimumSize") ?? new Size());
			this.Name = "RenameWarningDialog";
			this.RightToLeft = (RightToLeft)Conversions.ToInteger(resources.GetObject("$this.RightToLeft"));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = (FormStartPosition)Conversions.ToInteger(resources.GetObject("$this.StartPosition"));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
			
		}
	}
	
}
