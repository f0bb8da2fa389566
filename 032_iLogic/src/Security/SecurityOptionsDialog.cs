using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;

namespace iLogic.Security
{
	[PersistWindowState]
	internal class SecurityOptionsDialog
		: CommonModalDialog
	{
		/// <summary>
		/// Native handle of a window that should own this dialog. Zero leaves the owner unchanged.
		/// </summary>
		internal nint OwnerDialog { get; set; }

		public SecurityOptionsDialog()
		{
			InitializeComponent();

			// An empty MinimumSize gets the initial client size plus 120 by 80. For example, a
			// 400x300 client area gives a 520x380 minimum.
			if (this.MinimumSize.IsEmpty)		// Not set in the properties window.
			{
				Size border = this.ClientSize;
				border.Width += 120;
				border.Height += 80;
				this.MinimumSize = border;
			}

			this.TheHelpButton.SupportLightThemeOnly();
			this.TheHelpButton.HelpTopic = "About_iLogic.htm";
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			// The owner is set on load, where the window handle already exists.
			if (OwnerDialog != IntPtr.Zero)
			{
				WinAPI.SetWindowOwner(this.Handle, OwnerDialog);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		protected override void OnOkButton()
		{
			// The main dialog control saves its settings whenever they are changed.  Its the
			// inner controls that only save their state when it's commanded by this dialog.

			this.securityOptionsControl1.SaveChanges();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityOptionsDialog));
			this.securityOptionsControl1 = new iLogic.Security.SecurityOptionsControl();
			this.SuspendLayout();
			// 
			// securityOptionsControl1
			// 
			resources.ApplyResources(this.securityOptionsControl1, "securityOptionsControl1");
			this.securityOptionsControl1.Name = "securityOptionsControl1";
			// 
			// SecurityOptionsDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.securityOptionsControl1);
			this.Name = "SecurityOptionsDialog";
			this.ShowHelpButton = true;
			this.SupportOldTheme = true;
			this.Controls.SetChildIndex(this.securityOptionsControl1, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private iLogic.Security.SecurityOptionsControl securityOptionsControl1;
	}
}
