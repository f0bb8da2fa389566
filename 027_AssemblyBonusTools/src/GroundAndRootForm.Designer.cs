namespace AssemblyBonusTools;

using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[DesignerGenerated()]
internal class GroundAndRootForm : ASTBaseForm
{
  
  // Form overrides dispose to clean up the component list.
  [DebuggerNonUserCode()]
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

  // Required by the Windows Form Designer
  private System.ComponentModel.IContainer components;

  // NOTE: The following procedure is required by the Windows Form Designer
  // It can be modified using the Windows Form Designer.  
  // Do not modify it using the code editor.
  [DebuggerStepThrough()]
  private void InitializeComponent()
  {
    ButtonSelComp = new System.Windows.Forms.Button();
    ButtonOK = new System.Windows.Forms.Button();
    ButtonCancel = new System.Windows.Forms.Button();
    ButtonApply = new System.Windows.Forms.Button();
    ButtonHelp = new System.Windows.Forms.Button();
    Label1 = new System.Windows.Forms.Label();
    CheckBoxGround = new System.Windows.Forms.CheckBox();
    CheckBoxCreateConstraint = new System.Windows.Forms.CheckBox();
    CheckBoxReposition = new System.Windows.Forms.CheckBox();
    SuspendLayout();
    // 
    // ButtonSelComp
    // 
    ButtonSelComp.Location = new System.Drawing.Point(12, 12);
    ButtonSelComp.Name = "ButtonSelComp";
    ButtonSelComp.Size = new System.Drawing.Size(25, 23);
    ButtonSelComp.TabIndex = 0;
    ButtonSelComp.UseVisualStyleBackColor = true;
    // 
    // ButtonOK
    // 
    ButtonOK.Location = new System.Drawing.Point(113, 127);
    ButtonOK.Name = "ButtonOK";
    ButtonOK.Size = new System.Drawing.Size(75, 23);
    ButtonOK.TabIndex = 4;
    ButtonOK.Text = AssemblyBonusTools.My.Resources.Resources.IDS_OK;
    ButtonOK.UseVisualStyleBackColor = true;
    ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
    // 
    // ButtonCancel
    // 
    ButtonCancel.Location = new System.Drawing.Point(194, 127);
    ButtonCancel.Name = "ButtonCancel";
    ButtonCancel.Size = new System.Drawing.Size(75, 23);
    ButtonCancel.TabIndex = 5;
    ButtonCancel.Text = AssemblyBonusTools.My.Resources.Resources.IDS_CANCEL;
    ButtonCancel.UseVisualStyleBackColor = true;
    ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    // 
    // ButtonApply
    // 
    ButtonApply.Location = new System.Drawing.Point(275, 127);
    ButtonApply.Name = "ButtonApply";
    ButtonApply.Size = new System.Drawing.Size(75, 23);
    ButtonApply.TabIndex = 6;
    ButtonApply.Text = AssemblyBonusTools.My.Resources.Resources.IDS_APPLY;
    ButtonApply.UseVisualStyleBackColor = true;
    // 
    // ButtonHelp
    // 
    ButtonHelp.Location = new System.Drawing.Point(12, 127);
    ButtonHelp.Name = "ButtonHelp";
    ButtonHelp.Size = new System.Drawing.Size(25, 23);
    ButtonHelp.TabIndex = 7;
    ButtonHelp.UseVisualStyleBackColor = true;
    // 
    // Label1
    // 
    Label1.AutoSize = true;
    Label1.Location = new System.Drawing.Point(41, 17);
    Label1.Name = "Label1";
    Label1.Size = new System.Drawing.Size(66, 13);
    Label1.TabStop = false;
    Label1.Text = AssemblyBonusTools.My.Resources.Resources.IDS_GAR_SEL_COMPONENT;
    // 
    // CheckBoxGround
    // 
    CheckBoxGround.AutoSize = true;
    CheckBoxGround.Location = new System.Drawing.Point(12, 46);
    CheckBoxGround.Name = "CheckBoxGround";
    CheckBoxGround.Size = new System.Drawing.Size(103, 17);
    CheckBoxGround.TabIndex = 1;
    CheckBoxGround.Text = AssemblyBonusTools.My.Resources.Resources.IDS_GAR_GROUND_AT_ORIGIN;
    CheckBoxGround.UseVisualStyleBackColor = true;
    // 
    // CheckBoxCreateConstraint
    // 
    CheckBoxCreateConstraint.AutoSize = true;
    CheckBoxCreateConstraint.Location = new System.Drawing.Point(12, 68);
    CheckBoxCreateConstraint.Name = "CheckBoxCreateConstraint";
    CheckBoxCreateConstraint.Size = new System.Drawing.Size(158, 17);
    CheckBoxCreateConstraint.TabIndex = 2;
    CheckBoxCreateConstraint.Text = AssemblyBonusTools.My.Resources.Resources.IDS_GAR_CREATE_CONSTRAINT;
    CheckBoxCreateConstraint.UseVisualStyleBackColor = true;
    // 
    // CheckBoxReposition
    // 
    CheckBoxReposition.AutoSize = true;
    CheckBoxReposition.Location = new System.Drawing.Point(12, 90);
    CheckBoxReposition.Name = "CheckBoxReposition";
    CheckBoxReposition.Size = new System.Drawing.Size(268, 17);
    CheckBoxReposition.TabIndex = 3;
    CheckBoxReposition.Text = AssemblyBonusTools.My.Resources.Resources.IDS_GAR_REPOSITION;
    CheckBoxReposition.UseVisualStyleBackColor = true;
    // 
    // GroundAndRootForm
    // 
    AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    ClientSize = new System.Drawing.Size(360, 160);
    Controls.Add(ButtonSelComp);
    Controls.Add(CheckBoxGround);
    Controls.Add(CheckBoxCreateConstraint);
    Controls.Add(CheckBoxReposition);
    Controls.Add(ButtonOK);
    Controls.Add(ButtonCancel);
    Controls.Add(ButtonApply);
    Controls.Add(ButtonHelp);
    Controls.Add(Label1);
    Name = "GroundAndRootForm";
    Text = AssemblyBonusTools.My.Resources.Resources.IDS_GAR_TITLE;
    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
    MaximizeBox = false;
    MinimizeBox = false;
    ShowIcon = false;
    ShowInTaskbar = false;
    SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
    StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    ResumeLayout(false);
    PerformLayout();
  }

  internal virtual System.Windows.Forms.Button ButtonSelComp
  {
    get
    {
      return _ButtonSelComp;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = ButtonSelComp_Click;
      if (_ButtonSelComp is not null)
      {
        _ButtonSelComp.Click -= value1;
      }

      _ButtonSelComp = value;
      if (_ButtonSelComp is not null)
      {
        _ButtonSelComp.Click += value1;
      }
    }
  }

  internal virtual System.Windows.Forms.Button ButtonOK
  {
    get
    {
      return _ButtonOK;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = ButtonOK_Click;
      if (_ButtonOK is not null)
      {
        _ButtonOK.Click -= value1;
      }

      _ButtonOK = value;
      if (_ButtonOK is not null)
      {
        _ButtonOK.Click += value1;
      }
    }
  }

  internal virtual System.Windows.Forms.Button ButtonCancel
  {
    get
    {
      return _ButtonCancel;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = ButtonCancel_Click;
      if (_ButtonCancel is not null)
      {
        _ButtonCancel.Click -= value1;
      }

      _ButtonCancel = value;
      if (_ButtonCancel is not null)
      {
        _ButtonCancel.Click += value1;
      }
    }
  }

  internal virtual System.Windows.Forms.Button ButtonApply
  {
    get
    {
      return _ButtonApply;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = ButtonApply_Click;
      if (_ButtonApply is not null)
      {
        _ButtonApply.Click -= value1;
      }

      _ButtonApply = value;
      if (_ButtonApply is not null)
      {
        _ButtonApply.Click += value1;
      }
    }
  }

  internal virtual System.Windows.Forms.Button ButtonHelp
  {
    get
    {
      return _ButtonHelp;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = ButtonHelp_Click;
      if (_ButtonHelp is not null)
      {
        _ButtonHelp.Click -= value1;
      }

      _ButtonHelp = value;
      if (_ButtonHelp is not null)
      {
        _ButtonHelp.Click += value1;
      }
    }
  }

  internal virtual Label Label1
  {
    get
    {
      return _Label1;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      _Label1 = value;
    }
  }

  internal virtual CheckBox CheckBoxReposition
  {
    get
    {
      return _CheckBoxReposition;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = CheckBoxReposition_Click;
      if (_CheckBoxReposition is not null)
      {
        _CheckBoxReposition.CheckedChanged -= value1;
      }

      _CheckBoxReposition = value;
      if (_CheckBoxReposition is not null)
      {
        _CheckBoxReposition.CheckedChanged += value1;
      }
    }
  }

  internal virtual CheckBox CheckBoxCreateConstraint
  {
    get
    {
      return _CheckBoxCreateConstraint;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = CheckBoxCreateConstraint_Click;
      if (_CheckBoxCreateConstraint is not null)
      {
        _CheckBoxCreateConstraint.CheckedChanged -= value1;
      }

      _CheckBoxCreateConstraint = value;
      if (_CheckBoxCreateConstraint is not null)
      {
        _CheckBoxCreateConstraint.CheckedChanged += value1;
      }
    }
  }

  internal virtual CheckBox CheckBoxGround
  {
    get
    {
      return _CheckBoxGround;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      EventHandler value1 = CheckBoxGround_Click;
      if (_CheckBoxGround is not null)
      {
        _CheckBoxGround.CheckedChanged -= value1;
      }

      _CheckBoxGround = value;
      if (_CheckBoxGround is not null)
      {
        _CheckBoxGround.CheckedChanged += value1;
      }
    }
  }

  #region "Form Events and public methods"
  public event GARCheckBoxGroundEventHandler GARCheckBoxGround;

  public delegate void GARCheckBoxGroundEventHandler(bool bChecked);

  public event GARCheckBoxCreateConstraintEventHandler GARCheckBoxCreateConstraint;

  public delegate void GARCheckBoxCreateConstraintEventHandler(bool bChecked);

  public event GARCheckBoxRepositionEventHandler GARCheckBoxReposition;

  public delegate void GARCheckBoxRepositionEventHandler(bool bChecked);

  public event GAROKEventHandler GAROK;

  public delegate void GAROKEventHandler();

  public event GARCancelEventHandler GARCancel;

  public delegate void GARCancelEventHandler();

  public event GARApplyEventHandler GARApply;

  public delegate void GARApplyEventHandler();

  public event GARHelpEventHandler GARHelp;

  public delegate void GARHelpEventHandler();

  public event GARCloseEventHandler GARClose;

  public delegate void GARCloseEventHandler();

  private string ApplicationFormName;
  private const string RegOptions = "Options";

  // Registry node names for saving options in xml file in %appdata% folder
  private const string CheckBoxGroundStatus = "CheckBoxGround";
  private const string CheckBoxCreateConstraintStatus = "CheckBoxCreateConstraint";
  private const string CheckBoxRepositionStatus = "CheckBoxReposition";
  private const string PerferenceFileName = "Autodesk.AssemblyBonusTools.Inventor.addin";

  public GroundAndRootForm() : base("AssemblyBonusToolsGroundAndRootForm")
  {
    FormClosing += delegate (object sender, FormClosingEventArgs e)
    {
      Form_UnLoad();
    };
    Load += GroundAndRootForm__Load;
    FormClosing += GroundAndRootForm_FormClosing;

    // This call is required by the Windows Form Designer.
    InitializeComponent();

    // Init the local variables
    ApplicationFormName = "AssemblyBonusToolsGroundAndRootForm";
    HasTab = false;
  }

  // The WM_ChangeUIState message.
  private const int WM_ChangeUIState = 295;
  // The UISF_HIDEFOCUS flag.
  private const int UISF_HIDEFOCUS = 0x1;
  // The UIS_CLEAR flag.
  private const int UIS_CLEAR = 0x2;
  // A Boolean value indicating whether we have the
  // "Hide keyboard focus indicators until needed"
  // setting.
  private bool HasTab;
  // The SendMessage function. Sends the specified message
  // to a window or windows.
  [DllImport("User32.dll", EntryPoint = "SendMessage")]
  public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

  private void Form_Load()
  {
    try
    {
      InitBaseForm(false);
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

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

  private void GroundAndRootForm__Load(object eventSender, EventArgs eventArgs)
  {
    bool tmpGround = true, tmpCreateConstraint = false, tmpReposition = false;
    bool tmpValue = default;
    IntPtr oRegKey = default;

    // Set btnHelp background image
    ButtonHelp.BackgroundImage = AssemblyBonusTools.My.Resources.Resources.btnHelp_Image;
    ButtonHelp.BackgroundImageLayout = ImageLayout.Zoom;

    // Read stored settings from perference file
    using (InventorAddInUtils.PreferenceFile tmpPrefFile = new InventorAddInUtils.PreferenceFile(true, PerferenceFileName, false))
    {
      InventorAddInUtils.Preferences.OpenKey(tmpPrefFile.Id(), ApplicationFormName + @"\" + RegOptions, out oRegKey);

      if (InventorAddInUtils.Preferences.Read(oRegKey, CheckBoxGroundStatus, ref tmpValue) == 0)
        tmpGround = tmpValue;

      if (InventorAddInUtils.Preferences.Read(oRegKey, CheckBoxCreateConstraintStatus, ref tmpValue) == 0)
        tmpCreateConstraint = tmpValue;

      if (InventorAddInUtils.Preferences.Read(oRegKey, CheckBoxRepositionStatus, ref tmpValue) == 0)
        tmpReposition = tmpValue;

      InventorAddInUtils.Preferences.CloseKey(oRegKey);
    }

    CheckBoxGround.Checked = tmpGround;
    CheckBoxCreateConstraint.Checked = tmpCreateConstraint;
    CheckBoxReposition.Checked = tmpReposition;

    // Init base for settings
    Form_Load();
  }

  private void GroundAndRootForm_FormClosing(object sender, FormClosingEventArgs e)
  {
    IntPtr oRegKey = default;

    try
    {
      // Save control state to perference file
      using (InventorAddInUtils.PreferenceFile oPrefFile = new InventorAddInUtils.PreferenceFile(false, PerferenceFileName, false))
      {
        InventorAddInUtils.Preferences.CreateKey(oPrefFile.Id(), ApplicationFormName + @"\" + RegOptions, ref oRegKey);
        InventorAddInUtils.Preferences.Write(oRegKey, CheckBoxGroundStatus, CheckBoxGround.Checked);
        InventorAddInUtils.Preferences.Write(oRegKey, CheckBoxCreateConstraintStatus, CheckBoxCreateConstraint.Checked);
        InventorAddInUtils.Preferences.Write(oRegKey, CheckBoxRepositionStatus, CheckBoxReposition.Checked);
        InventorAddInUtils.Preferences.CloseKey(oRegKey);
      }

      GARClose?.Invoke();
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  public void RefreshSelButtonImg(bool bHasSelection)
  {
    System.Drawing.Icon ImgButton = null;

    if (bHasSelection)
      ImgButton = AssemblyBonusTools.My.Resources.Resources.button_pointer;
    else
      ImgButton = AssemblyBonusTools.My.Resources.Resources.icon_RedPointor;

    if (ImgButton != null)
    {
      ButtonSelComp.BackgroundImage = ImgButton.ToBitmap();
      ButtonSelComp.BackgroundImageLayout = ImageLayout.Zoom;
    }
  }

  public void RefreshOKApplyButtons(bool bEnabled)
  {
    ButtonOK.Enabled = bEnabled;
    ButtonApply.Enabled = bEnabled;
  }

  private void ButtonCancel_Click(object eventSender, EventArgs eventArgs)
  {
    try
    {
      GARCancel?.Invoke();
      Close();
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  private void ButtonOK_Click(object eventSender, EventArgs eventArgs)
  {
    try
    {
      GAROK?.Invoke();
      Close();
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  private void ButtonApply_Click(object eventSender, EventArgs eventArgs)
  {
    try
    {
      GARApply?.Invoke();
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  private void ButtonSelComp_Click(object eventSender, EventArgs eventArgs)
  {
  }

  private void ButtonHelp_Click(object eventSender, EventArgs eventArgs)
  {
    try
    {
      GARHelp?.Invoke();
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  private void CheckBoxGround_Click(object eventSender, EventArgs eventArgs)
  {
    try
    {
      GARCheckBoxGround?.Invoke(CheckBoxGround.Checked);
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  private void CheckBoxCreateConstraint_Click(object eventSender, EventArgs eventArgs)
  {
    try
    {
      GARCheckBoxCreateConstraint?.Invoke(CheckBoxCreateConstraint.Checked);
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  private void CheckBoxReposition_Click(object eventSender, EventArgs eventArgs)
  {
    try
    {
      GARCheckBoxReposition?.Invoke(CheckBoxReposition.Checked);
    }
    catch (Exception ex)
    {
      ProjectData.SetProjectError(ex);
      ProjectData.ClearProjectError();
    }
  }

  protected override void OnKeyUp(KeyEventArgs e)
  {
    if (e.KeyCode == Keys.Escape)
      Close();             // esc
    else if (e.KeyCode == Keys.Enter) // enter
    {
      if (ButtonApply.Focused)
      {
        GARApply?.Invoke();
      }
      else if (ButtonCancel.Focused)
      {
        GARCancel?.Invoke();
        Close();
      }
      else if (ButtonOK.Focused)
      {
        GAROK?.Invoke();
        Close();
      }
      else if (ButtonHelp.Focused)
      {
        GARHelp?.Invoke();
      }
      else if (CheckBoxGround.Focused)
      {
        CheckBoxGround.Checked = !CheckBoxGround.Checked;
        GARCheckBoxGround?.Invoke(CheckBoxGround.Checked);
      }
      else if (CheckBoxCreateConstraint.Focused)
      {
        CheckBoxCreateConstraint.Checked = !CheckBoxCreateConstraint.Checked;
        GARCheckBoxCreateConstraint?.Invoke(CheckBoxCreateConstraint.Checked);
      }
      else if (CheckBoxReposition.Focused)
      {
        CheckBoxReposition.Checked = !CheckBoxReposition.Checked;
        GARCheckBoxReposition?.Invoke(CheckBoxReposition.Checked);
      }
    }
    else if (e.KeyCode == Keys.Tab)         // tab
      TabToNext();

    base.OnKeyUp(e);
  }

  protected void TabToNext()
  {
    int tabStopTotal = 0;
    int tabIndex;
    Control control = ActiveControl;

    foreach (Control c in Controls)
    {
      control = c;
      if (control.TabStop)
        tabStopTotal += 1;
    }

    if (!HasTab)
    {
      SendMessage(this.Handle, WM_ChangeUIState, UISF_HIDEFOCUS << 16 | UIS_CLEAR, 0);
      HasTab = true;
    }

    tabIndex = ActiveControl.TabIndex;

    bool bFound;
    do
    {
      if ((tabIndex + 1) < tabStopTotal)
        tabIndex += 1;
      else
        tabIndex = 0;

      bFound = false;
      foreach (Control c in Controls)
      {
        control = c;
        if (control.TabStop)
        {
          if (control.TabIndex == tabIndex)
          {
            bFound = true;
            break;
          }
        }
      }
    } while (!(bFound && control.Enabled));

    ActiveControl = control;
  }
  #endregion

  [AccessedThroughProperty("ButtonSelComp")]
  private System.Windows.Forms.Button _ButtonSelComp;

  [AccessedThroughProperty("ButtonOK")]
  private System.Windows.Forms.Button _ButtonOK;

  [AccessedThroughProperty("ButtonCancel")]
  private System.Windows.Forms.Button _ButtonCancel;

  [AccessedThroughProperty("ButtonApply")]
  private System.Windows.Forms.Button _ButtonApply;

  [AccessedThroughProperty("ButtonHelp")]
  private System.Windows.Forms.Button _ButtonHelp;

  [AccessedThroughProperty("Label1")]
  private Label _Label1;

  [AccessedThroughProperty("CheckBoxReposition")]
  private CheckBox _CheckBoxReposition;

  [AccessedThroughProperty("CheckBoxCreateConstraint")]
  private CheckBox _CheckBoxCreateConstraint;

  [AccessedThroughProperty("CheckBoxGround")]
  private CheckBox _CheckBoxGround;
}
