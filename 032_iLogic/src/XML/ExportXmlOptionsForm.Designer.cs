namespace iLogic.XML;

[global::Autodesk.iLogic.Common.Utility.PersistWindowStateAttribute()]
internal class ExportXmlOptionsForm : global::Autodesk.iLogic.CommonUI.UI.CommonModalDialog
{
    public ExportXmlOptionsForm()
    {
        InitializeComponent();
    }

    internal global::Autodesk.iLogic.Interfaces.XmlSaveOption XmlSaveOption
    {
        get
        {
            if (keyParametersRadioButton.Checked)
                return global::Autodesk.iLogic.Interfaces.XmlSaveOption.KeyParameters;
            if (allParametersRadioButton.Checked)
                return global::Autodesk.iLogic.Interfaces.XmlSaveOption.AllParameters;
            return global::Autodesk.iLogic.Interfaces.XmlSaveOption.NoParameters;
        }
        set
        {
            switch (value)
            {
                case global::Autodesk.iLogic.Interfaces.XmlSaveOption.AllParameters:
                    allParametersRadioButton.Checked = true;
                    keyParametersRadioButton.Checked = false;
                    break;
                case global::Autodesk.iLogic.Interfaces.XmlSaveOption.KeyParameters:
                    keyParametersRadioButton.Checked = true;
                    allParametersRadioButton.Checked = false;
                    break;
                case global::Autodesk.iLogic.Interfaces.XmlSaveOption.NoParameters:
                    keyParametersRadioButton.Checked = false;
                    allParametersRadioButton.Checked = false;
                    break;
                default:
                    throw new global::System.InvalidOperationException("Unknown XmlSaveOption");
            }
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    // Windows フォーム デザイナで必要です。
    private global::System.ComponentModel.IContainer components;

    private global::System.Windows.Forms.RadioButton keyParametersRadioButton;
    private global::System.Windows.Forms.RadioButton allParametersRadioButton;

    // メモ: 以下のプロシージャは Windows フォーム デザイナで必要です
    // 変更するには、Windows フォーム デザイナを使用してください。
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ExportXmlOptionsForm));
        allParametersRadioButton = new global::System.Windows.Forms.RadioButton();
        keyParametersRadioButton = new global::System.Windows.Forms.RadioButton();
        var _groupBox1 = new global::System.Windows.Forms.GroupBox();
        _groupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox1
        // 
        resources.ApplyResources(_groupBox1, "groupBox1");
        _groupBox1.Controls.Add(allParametersRadioButton);
        _groupBox1.Controls.Add(keyParametersRadioButton);
        _groupBox1.Name = "groupBox1";
        _groupBox1.TabStop = false;
        // 
        // allParametersRadioButton
        // 
        resources.ApplyResources(allParametersRadioButton, "allParametersRadioButton");
        allParametersRadioButton.Name = "allParametersRadioButton";
        allParametersRadioButton.TabStop = true;
        allParametersRadioButton.UseVisualStyleBackColor = true;
        // 
        // keyParametersRadioButton
        // 
        resources.ApplyResources(keyParametersRadioButton, "keyParametersRadioButton");
        keyParametersRadioButton.Checked = true;
        keyParametersRadioButton.Name = "keyParametersRadioButton";
        keyParametersRadioButton.TabStop = true;
        keyParametersRadioButton.UseVisualStyleBackColor = true;
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(_groupBox1);
        Name = "ExportXmlOptionsForm";
        Controls.SetChildIndex(_groupBox1, 0);
        SupportOldTheme = true;
        _groupBox1.ResumeLayout(false);
        _groupBox1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
