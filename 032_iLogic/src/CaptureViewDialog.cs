/*
 * Modal dialog that lets the user pick one of three view-size behaviors with radio buttons. The
 * caller sets Option before showing it, and OnLoad checks the matching button. When OnOkButton
 * runs, it stores the checked choice back in Option, where the caller can read it after the dialog
 * closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;

namespace iLogic;

[PersistWindowState]
internal class CaptureViewDialog : CommonModalDialog
{
    internal enum SizeOption
    {
        SaveAndRestore,
        NoChangeOnRestore,
        FitOnRestore
    }

    private GroupBox GroupBox1;
    private RadioButton RadioButtonFit;
    private RadioButton RadioButtonNoChange;
    private RadioButton RadioButtonSetExtents;
    private TableLayoutPanel tableLayoutPanel1;

    internal SizeOption Option { get; set; }

    public CaptureViewDialog()
    {
        // This call is required by the designer.
        InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // A value outside the three members matches no case, so every button is left unchecked.
        switch (Option)
        {
            case SizeOption.SaveAndRestore:
                RadioButtonSetExtents.Checked = true;
                break;
            case SizeOption.NoChangeOnRestore:
                RadioButtonNoChange.Checked = true;
                break;
            case SizeOption.FitOnRestore:
                RadioButtonFit.Checked = true;
                break;
        }
    }

    protected override void OnOkButton()
    {
        // This starts as SaveAndRestore, so that value is kept when neither of the other two
        // buttons is checked.
        Option = SizeOption.SaveAndRestore;
        if (RadioButtonNoChange.Checked)
        {
            Option = SizeOption.NoChangeOnRestore;
        }
        if (RadioButtonFit.Checked)
        {
            Option = SizeOption.FitOnRestore;
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(CaptureViewDialog));
        GroupBox1 = new GroupBox();
        RadioButtonFit = new RadioButton();
        RadioButtonNoChange = new RadioButton();
        RadioButtonSetExtents = new RadioButton();
        tableLayoutPanel1 = new TableLayoutPanel();
        GroupBox1.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        //
        // GroupBox1
        //
        resources.ApplyResources(GroupBox1, "GroupBox1");
        GroupBox1.Controls.Add(RadioButtonFit);
        GroupBox1.Controls.Add(RadioButtonNoChange);
        GroupBox1.Controls.Add(RadioButtonSetExtents);
        GroupBox1.Name = "GroupBox1";
        GroupBox1.TabStop = false;
        //
        // RadioButtonFit
        //
        resources.ApplyResources(RadioButtonFit, "RadioButtonFit");
        RadioButtonFit.Name = "RadioButtonFit";
        RadioButtonFit.TabStop = true;
        RadioButtonFit.UseVisualStyleBackColor = true;
        //
        // RadioButtonNoChange
        //
        resources.ApplyResources(RadioButtonNoChange, "RadioButtonNoChange");
        RadioButtonNoChange.Name = "RadioButtonNoChange";
        RadioButtonNoChange.TabStop = true;
        RadioButtonNoChange.UseVisualStyleBackColor = true;
        //
        // RadioButtonSetExtents
        //
        resources.ApplyResources(RadioButtonSetExtents, "RadioButtonSetExtents");
        RadioButtonSetExtents.Name = "RadioButtonSetExtents";
        RadioButtonSetExtents.TabStop = true;
        RadioButtonSetExtents.UseVisualStyleBackColor = true;
        //
        // tableLayoutPanel1
        //
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.Controls.Add(GroupBox1, 0, 0);
        tableLayoutPanel1.MinimumSize = new Size(200, 100);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        //
        // CaptureViewDialog
        //
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Dpi;
        Controls.Add(tableLayoutPanel1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "CaptureViewDialog";
        Controls.SetChildIndex(tableLayoutPanel1, 0);
        SupportOldTheme = true;
        GroupBox1.ResumeLayout(false);
        GroupBox1.PerformLayout();
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
