/*
 * A dialog that shows a single-selection list and Help, OK and Cancel buttons, and leaves all real
 * work to whoever subscribes to its four events. On load it restores its saved size and raises
 * LinkLODsRefresh so a subscriber can fill ListView_LinkLODs. OK requires a selected item, raises
 * LinkLODsPerform, and closes only if a handler set m_NeedClose to true. Closing saves the window
 * position, sets IsClosing and raises LinkLODsFinished. Help, by button or F1, raises
 * LinkLODsHelpPerform. Handler failures are recorded and discarded, so they never escape the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AssemblyBonusTools;

[DesignerGenerated]
public class LinkLODsForm : ASTBaseForm
{
	/// <summary>
	/// None of the four event delegates take arguments, so a handler must get anything it needs
	/// from the form itself.
	/// </summary>
	public delegate void LinkLODsPerformEventHandler();

	public delegate void LinkLODsRefreshEventHandler();

	public delegate void LinkLODsFinishedEventHandler();

	public delegate void LinkLODsHelpPerformEventHandler();

	private IContainer components;

	[AccessedThroughProperty("Label_LinkLODs")]
	private Label _Label_LinkLODs;

	[AccessedThroughProperty("Button_HELP")]
	private System.Windows.Forms.Button _Button_HELP;

	[AccessedThroughProperty("Button_OK")]
	private System.Windows.Forms.Button _Button_OK;

	[AccessedThroughProperty("Button_CANCEL")]
	private System.Windows.Forms.Button _Button_CANCEL;

	[AccessedThroughProperty("ListView_LinkLODs")]
	private ListView _ListView_LinkLODs;

	/// <summary>
	/// Set to true by the first FormClosing and never reset, so IsClosing stays true from then on.
	/// </summary>
	private bool m_IsClosing;

	/// <summary>
	/// Handshake with LinkLODsPerform handlers: OK clears it before raising the event and closes
	/// the form only if a handler set it to true.
	/// </summary>
	public bool m_NeedClose;

	/// <summary>
	/// The event backing fields are null while nothing is subscribed, so each raise copies the
	/// field to a local and null-checks it before calling.
	/// </summary>
	private LinkLODsPerformEventHandler LinkLODsPerformEvent;

	private LinkLODsRefreshEventHandler LinkLODsRefreshEvent;

	private LinkLODsFinishedEventHandler LinkLODsFinishedEvent;

	private LinkLODsHelpPerformEventHandler LinkLODsHelpPerformEvent;

	internal virtual Label Label_LinkLODs
	{
		get
		{
			return _Label_LinkLODs;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_Label_LinkLODs = value;
		}
	}

	internal virtual System.Windows.Forms.Button Button_HELP
	{
		get
		{
			return _Button_HELP;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			// Moves the click handler from the old button to the new one, so replacing the control
			// never leaves a stale or doubled subscription. InitializeComponent's assignment is
			// what wires the click in the first place.
			EventHandler value2 = Button_HELP_Click;
			System.Windows.Forms.Button button = _Button_HELP;
			if (button != null)
			{
				button.Click -= value2;
			}
			_Button_HELP = value;
			button = _Button_HELP;
			if (button != null)
			{
				button.Click += value2;
			}
		}
	}

	internal virtual System.Windows.Forms.Button Button_OK
	{
		get
		{
			return _Button_OK;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = Button_OK_Click;
			System.Windows.Forms.Button button = _Button_OK;
			if (button != null)
			{
				button.Click -= value2;
			}
			_Button_OK = value;
			button = _Button_OK;
			if (button != null)
			{
				button.Click += value2;
			}
		}
	}

	internal virtual System.Windows.Forms.Button Button_CANCEL
	{
		get
		{
			return _Button_CANCEL;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = Button_CANCEL_Click;
			System.Windows.Forms.Button button = _Button_CANCEL;
			if (button != null)
			{
				button.Click -= value2;
			}
			_Button_CANCEL = value;
			button = _Button_CANCEL;
			if (button != null)
			{
				button.Click += value2;
			}
		}
	}

	internal virtual ListView ListView_LinkLODs
	{
		get
		{
			return _ListView_LinkLODs;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_ListView_LinkLODs = value;
		}
	}

	public bool IsClosing => m_IsClosing;

	/// <summary>
	/// Lock-free subscribe: it combines the handler into a snapshot and publishes it with
	/// CompareExchange. If another thread changed the field in between, the exchange fails and the
	/// loop retries with the fresh value.
	/// </summary>
	public event LinkLODsPerformEventHandler LinkLODsPerform
	{
		add
		{
			LinkLODsPerformEventHandler linkLODsPerformEventHandler = LinkLODsPerformEvent;
			LinkLODsPerformEventHandler linkLODsPerformEventHandler2;
			do
			{
				linkLODsPerformEventHandler2 = linkLODsPerformEventHandler;
				LinkLODsPerformEventHandler value2 = (LinkLODsPerformEventHandler)Delegate.Combine(linkLODsPerformEventHandler2, value);
				linkLODsPerformEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsPerformEvent, value2, linkLODsPerformEventHandler2);
			}
			while ((object)linkLODsPerformEventHandler != linkLODsPerformEventHandler2);
		}
		// Same retry loop as add, using Delegate.Remove. Removing a handler that was never added
		// leaves the list unchanged.
		remove
		{
			LinkLODsPerformEventHandler linkLODsPerformEventHandler = LinkLODsPerformEvent;
			LinkLODsPerformEventHandler linkLODsPerformEventHandler2;
			do
			{
				linkLODsPerformEventHandler2 = linkLODsPerformEventHandler;
				LinkLODsPerformEventHandler value2 = (LinkLODsPerformEventHandler)Delegate.Remove(linkLODsPerformEventHandler2, value);
				linkLODsPerformEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsPerformEvent, value2, linkLODsPerformEventHandler2);
			}
			while ((object)linkLODsPerformEventHandler != linkLODsPerformEventHandler2);
		}
	}

	public event LinkLODsRefreshEventHandler LinkLODsRefresh
	{
		add
		{
			LinkLODsRefreshEventHandler linkLODsRefreshEventHandler = LinkLODsRefreshEvent;
			LinkLODsRefreshEventHandler linkLODsRefreshEventHandler2;
			do
			{
				linkLODsRefreshEventHandler2 = linkLODsRefreshEventHandler;
				LinkLODsRefreshEventHandler value2 = (LinkLODsRefreshEventHandler)Delegate.Combine(linkLODsRefreshEventHandler2, value);
				linkLODsRefreshEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsRefreshEvent, value2, linkLODsRefreshEventHandler2);
			}
			while ((object)linkLODsRefreshEventHandler != linkLODsRefreshEventHandler2);
		}
		remove
		{
			LinkLODsRefreshEventHandler linkLODsRefreshEventHandler = LinkLODsRefreshEvent;
			LinkLODsRefreshEventHandler linkLODsRefreshEventHandler2;
			do
			{
				linkLODsRefreshEventHandler2 = linkLODsRefreshEventHandler;
				LinkLODsRefreshEventHandler value2 = (LinkLODsRefreshEventHandler)Delegate.Remove(linkLODsRefreshEventHandler2, value);
				linkLODsRefreshEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsRefreshEvent, value2, linkLODsRefreshEventHandler2);
			}
			while ((object)linkLODsRefreshEventHandler != linkLODsRefreshEventHandler2);
		}
	}

	public event LinkLODsFinishedEventHandler LinkLODsFinished
	{
		add
		{
			LinkLODsFinishedEventHandler linkLODsFinishedEventHandler = LinkLODsFinishedEvent;
			LinkLODsFinishedEventHandler linkLODsFinishedEventHandler2;
			do
			{
				linkLODsFinishedEventHandler2 = linkLODsFinishedEventHandler;
				LinkLODsFinishedEventHandler value2 = (LinkLODsFinishedEventHandler)Delegate.Combine(linkLODsFinishedEventHandler2, value);
				linkLODsFinishedEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsFinishedEvent, value2, linkLODsFinishedEventHandler2);
			}
			while ((object)linkLODsFinishedEventHandler != linkLODsFinishedEventHandler2);
		}
		remove
		{
			LinkLODsFinishedEventHandler linkLODsFinishedEventHandler = LinkLODsFinishedEvent;
			LinkLODsFinishedEventHandler linkLODsFinishedEventHandler2;
			do
			{
				linkLODsFinishedEventHandler2 = linkLODsFinishedEventHandler;
				LinkLODsFinishedEventHandler value2 = (LinkLODsFinishedEventHandler)Delegate.Remove(linkLODsFinishedEventHandler2, value);
				linkLODsFinishedEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsFinishedEvent, value2, linkLODsFinishedEventHandler2);
			}
			while ((object)linkLODsFinishedEventHandler != linkLODsFinishedEventHandler2);
		}
	}

	public event LinkLODsHelpPerformEventHandler LinkLODsHelpPerform
	{
		add
		{
			LinkLODsHelpPerformEventHandler linkLODsHelpPerformEventHandler = LinkLODsHelpPerformEvent;
			LinkLODsHelpPerformEventHandler linkLODsHelpPerformEventHandler2;
			do
			{
				linkLODsHelpPerformEventHandler2 = linkLODsHelpPerformEventHandler;
				LinkLODsHelpPerformEventHandler value2 = (LinkLODsHelpPerformEventHandler)Delegate.Combine(linkLODsHelpPerformEventHandler2, value);
				linkLODsHelpPerformEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsHelpPerformEvent, value2, linkLODsHelpPerformEventHandler2);
			}
			while ((object)linkLODsHelpPerformEventHandler != linkLODsHelpPerformEventHandler2);
		}
		remove
		{
			LinkLODsHelpPerformEventHandler linkLODsHelpPerformEventHandler = LinkLODsHelpPerformEvent;
			LinkLODsHelpPerformEventHandler linkLODsHelpPerformEventHandler2;
			do
			{
				linkLODsHelpPerformEventHandler2 = linkLODsHelpPerformEventHandler;
				LinkLODsHelpPerformEventHandler value2 = (LinkLODsHelpPerformEventHandler)Delegate.Remove(linkLODsHelpPerformEventHandler2, value);
				linkLODsHelpPerformEventHandler = System.Threading.Interlocked.CompareExchange(ref LinkLODsHelpPerformEvent, value2, linkLODsHelpPerformEventHandler2);
			}
			while ((object)linkLODsHelpPerformEventHandler != linkLODsHelpPerformEventHandler2);
		}
	}

	/// <summary>
	/// The finally block makes sure base.Dispose runs even if disposing the components container
	/// throws.
	/// </summary>
	[System.Diagnostics.DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		try
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Because MultiSelect is false, SelectedItems holds at most one item. Button_CANCEL is both
	/// the form's CancelButton and returns DialogResult.Cancel, so Esc goes through
	/// Button_CANCEL_Click.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	private void InitializeComponent()
	{
		this.Label_LinkLODs = new System.Windows.Forms.Label();
		this.Button_HELP = new System.Windows.Forms.Button();
		this.Button_OK = new System.Windows.Forms.Button();
		this.Button_CANCEL = new System.Windows.Forms.Button();
		this.ListView_LinkLODs = new System.Windows.Forms.ListView();
		base.SuspendLayout();
		this.Label_LinkLODs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.Label_LinkLODs.AutoSize = true;
		this.Label_LinkLODs.Location = new System.Drawing.Point(12, 17);
		this.Label_LinkLODs.Name = "Label_LinkLODs";
		this.Label_LinkLODs.Size = new System.Drawing.Size(193, 13);
		this.Label_LinkLODs.TabIndex = 0;
		this.Label_LinkLODs.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_LOD_Label;
		this.Button_HELP.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.Button_HELP.Location = new System.Drawing.Point(12, 231);
		this.Button_HELP.Name = "Button_HELP";
		this.Button_HELP.Size = new System.Drawing.Size(25, 23);
		this.Button_HELP.TabIndex = 2;
		this.Button_HELP.UseVisualStyleBackColor = true;
		this.Button_OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.Button_OK.Location = new System.Drawing.Point(123, 231);
		this.Button_OK.Name = "Button_OK";
		this.Button_OK.Size = new System.Drawing.Size(75, 23);
		this.Button_OK.TabIndex = 3;
		this.Button_OK.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_OK;
		this.Button_OK.UseVisualStyleBackColor = true;
		this.Button_CANCEL.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.Button_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.Button_CANCEL.Location = new System.Drawing.Point(203, 231);
		this.Button_CANCEL.Name = "Button_CANCEL";
		this.Button_CANCEL.Size = new System.Drawing.Size(75, 23);
		this.Button_CANCEL.TabIndex = 4;
		this.Button_CANCEL.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_CANCEL;
		this.Button_CANCEL.UseVisualStyleBackColor = true;
		this.ListView_LinkLODs.Alignment = System.Windows.Forms.ListViewAlignment.Left;
		this.ListView_LinkLODs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.ListView_LinkLODs.AutoArrange = false;
		this.ListView_LinkLODs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		this.ListView_LinkLODs.LabelWrap = false;
		this.ListView_LinkLODs.Location = new System.Drawing.Point(15, 44);
		this.ListView_LinkLODs.MultiSelect = false;
		this.ListView_LinkLODs.Name = "ListView_LinkLODs";
		this.ListView_LinkLODs.ShowGroups = false;
		this.ListView_LinkLODs.Size = new System.Drawing.Size(265, 163);
		this.ListView_LinkLODs.TabIndex = 1;
		this.ListView_LinkLODs.UseCompatibleStateImageBehavior = false;
		this.ListView_LinkLODs.View = System.Windows.Forms.View.Details;
		this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.CancelButton = this.Button_CANCEL;
		this.ClientSize = new System.Drawing.Size(290, 266);
		this.Controls.Add(this.ListView_LinkLODs);
		this.Controls.Add(this.Button_CANCEL);
		this.Controls.Add(this.Button_OK);
		this.Controls.Add(this.Button_HELP);
		this.Controls.Add(this.Label_LinkLODs);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		base.MinimumSize = new System.Drawing.Size(290, 266);
		base.Name = "LinkLODsForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = global::AssemblyBonusTools.My.Resources.Resources.IDS_LINKLODS_DISPNAME;
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	/// <summary>
	/// The handlers are attached before InitializeComponent runs. The string passed to the base
	/// constructor is the key InitBaseForm and Saveposition work with.
	/// </summary>
	public LinkLODsForm()
		: base("AssemblyBonusToolsLinkLODsForm")
	{
		// This handler is subscribed before LinkLODs_FormClosing, and delegates run in
		// subscription order. So the position is saved before IsClosing is set and
		// LinkLODsFinished is raised.
		base.FormClosing += delegate
		{
			Form_UnLoad();
		};
		base.HelpRequested += LinkLODsForm_HelpRequested;
		base.Load += LinkLODsForm_Load;
		base.FormClosing += LinkLODs_FormClosing;
		InitializeComponent();
	}

	/// <summary>
	/// If restoring the size fails, the error is discarded and loading continues with the designer
	/// size.
	/// </summary>
	private void Form_Load()
	{
		try
		{
			InitBaseForm(bRestoreSize: true);
		}
		catch (Exception ex)
		{
			// Recording and then clearing the project error swallows the exception, so the caller
			// sees nothing.
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
	}

	/// <summary>
	/// Runs on every FormClosing, including closes started by Cancel, Esc, the title bar or a
	/// Perform handler that set m_NeedClose.
	/// </summary>
	private void Form_UnLoad()
	{
		try
		{
			Saveposition();
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
	}

	/// <summary>
	/// F1 raises the same help event as the Help button, but a failure here is silent, with no
	/// message box.
	/// </summary>
	private void LinkLODsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		try
		{
			LinkLODsHelpPerformEventHandler linkLODsHelpPerformEvent = LinkLODsHelpPerformEvent;
			if (linkLODsHelpPerformEvent != null)
			{
				linkLODsHelpPerformEvent();
			}
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
	}

	/// <summary>
	/// The order matters: reset the close flag, restore the size, then let subscribers populate the
	/// list.
	/// </summary>
	private void LinkLODsForm_Load(object sender, EventArgs e)
	{
		m_NeedClose = false;
		Form_Load();
		Populate();
	}

	/// <summary>
	/// The form never fills the list itself. With no Refresh subscriber the list stays empty, so
	/// every OK press shows the select-an-item warning.
	/// </summary>
	private void Populate()
	{
		try
		{
			LinkLODsRefreshEventHandler linkLODsRefreshEvent = LinkLODsRefreshEvent;
			if (linkLODsRefreshEvent != null)
			{
				linkLODsRefreshEvent();
			}
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
	}

	/// <summary>
	/// Unlike the other handlers, a failure while raising help shows an error message box before
	/// the exception is discarded.
	/// </summary>
	private void Button_HELP_Click(object sender, EventArgs e)
	{
		try
		{
			LinkLODsHelpPerformEventHandler linkLODsHelpPerformEvent = LinkLODsHelpPerformEvent;
			if (linkLODsHelpPerformEvent != null)
			{
				linkLODsHelpPerformEvent();
			}
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			MessageBox.Show(global::AssemblyBonusTools.My.Resources.Resources.IDS_CRESUB_CANTOPEN, global::AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			ProjectData.ClearProjectError();
		}
	}

	private void Button_OK_Click(object sender, EventArgs e)
	{
		try
		{
			// With no selection, the user is warned and the method returns without raising
			// LinkLODsPerform.
			if (ListView_LinkLODs.SelectedItems.Count == 0)
			{
				MessageBox.Show(global::AssemblyBonusTools.My.Resources.Resources.IDS_REQUEST_SELECTLODNAME, global::AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// Clearing the flag first stops a true value left over from an earlier press from
			// closing the form by itself.
			m_NeedClose = false;
			LinkLODsPerformEventHandler linkLODsPerformEvent = LinkLODsPerformEvent;
			if (linkLODsPerformEvent != null)
			{
				linkLODsPerformEvent();
			}
			// For example, a handler sets m_NeedClose to true, so Close runs FormClosing: the
			// position is saved, then LinkLODsFinished is raised. If a handler throws instead, the
			// exception is swallowed and the dialog stays open.
			if (m_NeedClose)
			{
				Close();
			}
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
	}

	/// <summary>
	/// Close triggers the same FormClosing chain as any other close, so LinkLODsFinished is raised
	/// on cancel too.
	/// </summary>
	private void Button_CANCEL_Click(object sender, EventArgs e)
	{
		try
		{
			Close();
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
	}

	/// <summary>
	/// IsClosing is set before LinkLODsFinished is raised, so finished handlers already see it as
	/// true. This handler never cancels the close.
	/// </summary>
	private void LinkLODs_FormClosing(object sender, FormClosingEventArgs e)
	{
		try
		{
			m_IsClosing = true;
			LinkLODsFinishedEventHandler linkLODsFinishedEvent = LinkLODsFinishedEvent;
			if (linkLODsFinishedEvent != null)
			{
				linkLODsFinishedEvent();
			}
		}
		catch (Exception ex)
		{
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
	}
}
