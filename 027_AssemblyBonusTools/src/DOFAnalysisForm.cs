/*
 * Shows a fixed-size dialog whose three-column component list is filled and acted on only by
 * whoever subscribes to its four parameterless events. On load, the help button gets its image,
 * the base form is initialised, the columns are resized, and DOFAnalysisRefresh is raised. The
 * refresh button raises DOFAnalysisRefresh again. Any list selection change raises
 * DOFAnalysisPerform, and the help button or F1 raises DOFAnalysisHelp. On closing, the form saves
 * its position, sets IsClosing and raises DOFAnalysisFinished. Exceptions thrown by subscribers
 * are swallowed, so the dialog stays usable.
 */
#pragma warning disable MSEXPERIMENTAL001
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using AssemblyBonusTools.My;

namespace AssemblyBonusTools
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	internal class DOFAnalysisForm : ASTBaseForm
	{

		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// The managed components are released only when Dispose is called with disposing true,
			// not from the finalizer path.
			if (disposing && components is not null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private IContainer components;

		/// <summary>
		/// These backing fields sit behind properties whose setters move event handlers whenever
		/// InitializeComponent or other code assigns a control.
		/// </summary>
		private ListView _lsvComponents;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _RefreshButton;
		private System.Windows.Forms.Button _Button_HELP;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.Label1 = new System.Windows.Forms.Label();
			this.lsvComponents = new System.Windows.Forms.ListView();
			this.clmComponents = new System.Windows.Forms.ColumnHeader();
			this.clmTranslation = new System.Windows.Forms.ColumnHeader();
			this.clmRotation = new System.Windows.Forms.ColumnHeader();
			this.Animate = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.RefreshButton = new System.Windows.Forms.Button();
			this.Button_HELP = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.Label1.Location = new System.Drawing.Point(10, 13);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(103, 13);
			this.Label1.TabIndex = 14;
			this.Label1.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_DOF_LABEL1;
			// 
			// lsvComponents
			// 
			this.lsvComponents.AutoArrange = false;
			this.lsvComponents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmComponents,
            this.clmTranslation,
            this.clmRotation});
			this.lsvComponents.FullRowSelect = true;
			this.lsvComponents.GridLines = true;
			this.lsvComponents.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lsvComponents.HideSelection = false;
			this.lsvComponents.LabelWrap = false;
			this.lsvComponents.Location = new System.Drawing.Point(10, 38);
			this.lsvComponents.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.lsvComponents.Name = "lsvComponents";
			this.lsvComponents.Size = new System.Drawing.Size(372, 211);
			this.lsvComponents.TabIndex = 13;
			this.lsvComponents.UseCompatibleStateImageBehavior = false;
			this.lsvComponents.View = System.Windows.Forms.View.Details;
			// 
			// clmComponents
			// 
			this.clmComponents.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_DOF_COMPCOL_NAME;
			this.clmComponents.Width = 184;
			// 
			// clmTranslation
			// 
			this.clmTranslation.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_DOF_TRANSCOL_NAME;
			this.clmTranslation.Width = 96;
			// 
			// clmRotation
			// 
			this.clmRotation.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_DOF_ROTACOL_NAME;
			this.clmRotation.Width = 87;
			// 
			// Animate
			// 
			this.Animate.AutoSize = true;
			this.Animate.Location = new System.Drawing.Point(135, 273);
			this.Animate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.Animate.Name = "Animate";
			this.Animate.Size = new System.Drawing.Size(108, 17);
			this.Animate.TabIndex = 12;
			this.Animate.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_DOF_ANIMALABEL;
			this.Animate.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnCancel.Location = new System.Drawing.Point(309, 269);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnCancel.Size = new System.Drawing.Size(73, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_CANCEL;
			this.btnCancel.UseVisualStyleBackColor = false;
			// 
			// RefreshButton
			// 
			this.RefreshButton.BackColor = System.Drawing.SystemColors.Control;
			this.RefreshButton.Cursor = System.Windows.Forms.Cursors.Default;
			this.RefreshButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.RefreshButton.Location = new System.Drawing.Point(250, 10);
			this.RefreshButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.RefreshButton.Name = "RefreshButton";
			this.RefreshButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.RefreshButton.Size = new System.Drawing.Size(132, 24);
			this.RefreshButton.TabIndex = 10;
			this.RefreshButton.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_DOF_REFRESH_BTN;
			this.RefreshButton.UseVisualStyleBackColor = false;
			// 
			// Button_HELP
			// 
			this.Button_HELP.Location = new System.Drawing.Point(13, 269);
			this.Button_HELP.Name = "Button_HELP";
			this.Button_HELP.Size = new System.Drawing.Size(25, 23);
			this.Button_HELP.TabIndex = 15;
			this.Button_HELP.UseVisualStyleBackColor = true;
			// 
			// DOFAnalysisForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96.0F, 96.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(394, 304);
			this.Controls.Add(this.Button_HELP);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.lsvComponents);
			this.Controls.Add(this.Animate);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.RefreshButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DOFAnalysisForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_DOF_TITLE;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		internal virtual System.Windows.Forms.Label Label1 { get; set; }

		internal virtual ListView lsvComponents
		{
			get
			{
				return _lsvComponents;
			}

			// Detaching from the old list before storing the new one stops a replaced control from
			// still raising selection events here. Assigning null simply clears the wiring. The
			// button properties below follow the same pattern.
			set
			{
				if (_lsvComponents is not null)
				{
					_lsvComponents.SelectedIndexChanged -= lsvComponents_SelectedIndexChanged;
				}
				_lsvComponents = value;
				if (_lsvComponents is not null)
				{
					_lsvComponents.SelectedIndexChanged += lsvComponents_SelectedIndexChanged;
				}
			}
		}
		internal virtual ColumnHeader clmComponents { get; set; }
		internal virtual ColumnHeader clmTranslation { get; set; }
		internal virtual ColumnHeader clmRotation { get; set; }
		internal virtual CheckBox Animate { get; set; }

		public virtual System.Windows.Forms.Button btnCancel
		{
			get
			{
				return _btnCancel;
			}

			set
			{
				if (_btnCancel is not null)
				{
					_btnCancel.Click -= btnCancel_Click;
				}
				_btnCancel = value;
				if (_btnCancel is not null)
				{
					_btnCancel.Click += btnCancel_Click;
				}
			}
		}

		public virtual System.Windows.Forms.Button RefreshButton
		{
			get
			{
				return _RefreshButton;
			}

			set
			{
				if (_RefreshButton is not null)
				{
					_RefreshButton.Click -= RefreshButton_Click;
				}
				_RefreshButton = value;
				if (_RefreshButton is not null)
				{
					_RefreshButton.Click += RefreshButton_Click;
				}
			}
		}
		internal virtual System.Windows.Forms.Button Button_HELP
		{
			get
			{
				return _Button_HELP;
			}

			set
			{
				if (_Button_HELP is not null)
				{
					_Button_HELP.Click -= Button_HELP_Click;
				}
				_Button_HELP = value;
				if (_Button_HELP is not null)
				{
					_Button_HELP.Click += Button_HELP_Click;
				}
			}
		}

		/// <summary>
		/// None of these events carries arguments, so handlers must read any state they need from
		/// the form's controls.
		/// </summary>
		public delegate void DOFAnalysisPerformEventHandler();

		public event DOFAnalysisPerformEventHandler DOFAnalysisPerform;

		public delegate void DOFAnalysisFinishedEventHandler();

		public event DOFAnalysisFinishedEventHandler DOFAnalysisFinished;

		public delegate void DOFAnalysisRefreshEventHandler();

		public event DOFAnalysisRefreshEventHandler DOFAnalysisRefresh;

		public delegate void DOFAnalysisHelpEventHandler();

		public event DOFAnalysisHelpEventHandler DOFAnalysisHelp;

		/// <summary>
		/// Handlers run in subscription order, and the lambda is added before
		/// DOFAnalysisForm_FormClosing. So on closing, the position is saved before IsClosing is
		/// set and DOFAnalysisFinished is raised.
		/// </summary>
		public DOFAnalysisForm() : base("AssemblyBonusToolsDOFAnalysisForm")
		{
			FormClosing += (sender, e) => Form_UnLoad();
			Load += DOFAnalysisForm__Load;
			FormClosing += DOFAnalysisForm_FormClosing;
			HelpRequested += DOFAnalysisForm_HelpRequested;
			InitializeComponent();
		}

		#region Events

		/// <summary>
		/// Set to true on closing and never cleared.
		/// </summary>
		private bool m_IsClosing;

		public bool IsClosing
		{
			get
			{
				return m_IsClosing;
			}
		}
		private void Form_Load()
		{
			try
			{
				// A failure here is ignored, so loading still goes on to size the columns and call
				// Populate.
				InitBaseForm(false);
			}
			catch (Exception e)
			{
				// ignore
			}
		}

		private void Form_UnLoad()
		{
			try
			{
				Saveposition();
			}
			catch (Exception e)
			{
				// ignore
			}
		}

		#endregion

		private void DOFAnalysisForm__Load(object eventSender, EventArgs eventArgs)
		{
			Button_HELP.BackgroundImage = global::AssemblyBonusTools.My.Resources.Resources.btnHelp_Image;
			Button_HELP.BackgroundImageLayout = ImageLayout.Zoom;

			Form_Load();

			// spread the columns over the list width
			clmComponents.Width = checked((int)System.Math.Round(lsvComponents.Width * 0.49));
			clmTranslation.Width = checked((int)System.Math.Round(lsvComponents.Width * 0.25));
			clmRotation.Width = checked((int)System.Math.Round(lsvComponents.Width * 0.24));

			// Populate runs after the columns are sized, so the first fill lands in the final
			// layout.
			Populate();
		}

		private void btnCancel_Click(object eventSender, EventArgs eventArgs)
		{
			this.Close();
		}

		private void RefreshButton_Click(object eventSender, EventArgs eventArgs)
		{
			Populate();
		}

		private void Populate()
		{
			try
			{
				// With no subscriber nothing happens. If a subscriber throws, the exception is
				// swallowed and the list keeps whatever it held.
				if (DOFAnalysisRefresh is not null)
					DOFAnalysisRefresh();
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		private void lsvComponents_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// This can also fire when the selection is cleared, so a handler may find no
				// selected item.
				if (DOFAnalysisPerform is not null)
					DOFAnalysisPerform();
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		private void DOFAnalysisForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// The flag is set before DOFAnalysisFinished is raised, so handlers reading
				// IsClosing during that event already see true.
				m_IsClosing = true;
				if (DOFAnalysisFinished is not null)
					DOFAnalysisFinished();
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		private void Button_HELP_Click(object sender, EventArgs e)
		{
			try
			{
				if (DOFAnalysisHelp is not null)
					DOFAnalysisHelp();
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// This is the F1 path, and it raises the same event as the help button.
		/// </summary>
		private void DOFAnalysisForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				if (DOFAnalysisHelp is not null)
					DOFAnalysisHelp();
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Releasing Escape closes the form, and base.OnKeyUp still runs afterwards.
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				this.Close();
			}
			base.OnKeyUp(e);
		}
	}
}
