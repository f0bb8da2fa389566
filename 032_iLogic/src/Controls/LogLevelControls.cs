/*
 * Lets the user pick the logging level and two logging switches, and sends each change straight to
 * LogWrapper's LogControl. The combo box lists seven level names, and two static helpers convert
 * between a list index and a LogLevel using modulo 7. The initial states come from
 * Settings.Default, and batch mode comes from LogControl on Load. The change handlers are attached
 * only after those initial values are set.
 */
using System;
using System.Windows.Forms;

using LogWrapper = Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.CommonUI.UI;

using DevExpress.XtraEditors.Controls;

using iLogic.Properties;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

#nullable disable
namespace iLogic.Controls
{
    internal class LogLevelControls : XtraUserControl
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel mainPanel;
        private Label logLevelLabel;
        private CheckEdit detailedTraceCheckBox;
        private CheckEdit batchUpdateCheckBox;
        private ToolTip logLevelControlsToolTip;
        private ComboBoxEdit logLevelComboBox;

        public LogLevelControls()
        {
            InitializeComponent();
            logLevelComboBox.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            logLevelComboBox.Properties.Items.AddRange(loggingLevelStrings);
            // SelectedIndex is set before the EditValueChanged handlers are attached, so loading
            // the saved level does not write it back to LogControl.
            logLevelComboBox.SelectedIndex = GetSelectedIndexFromLogLevel(Settings.Default.LogLevel);
            logLevelComboBox.EditValueChanged += UpdateLogLevel;
            logLevelComboBox.EditValueChanged += new EventHandler(UpdateDetailedTraceAvailability);
            UpdateDetailedTraceCheckState();
            UpdateDetailedTraceAvailability(null, null);
            // Subscribed after UpdateDetailedTraceCheckState, so the initial check state is not
            // pushed out. Checked means Trace, and anything else means Off.
            detailedTraceCheckBox.CheckedChanged += (object sender, EventArgs e) => LogWrapper.LoggerFactory.LogControl.RuleEntryExitMessageLevel = detailedTraceCheckBox.Checked ? LogLevel.Trace : LogLevel.Off;
            batchUpdateCheckBox.CheckedChanged += (object sender, EventArgs e) => LogWrapper.LoggerFactory.LogControl.BatchUpdateMode = batchUpdateCheckBox.Checked;
        }

        internal string LogLevelComboLabel
        {
            set => logLevelLabel.Text = value;
        }

        /// <summary>
        /// Index 0 ("Trace") gives 1, and index 6 ("None") gives (6+1)%7 = 0.
        /// </summary>
        private static LogLevel GetLogLevelFromSelectedIndex(int index) => (LogLevel)((index + 1) % 7);

        /// <summary>
        /// Inverse of the helper above: level 1 gives (1+6)%7 = 0, and level 0 gives 6.
        /// </summary>
        private static int GetSelectedIndexFromLogLevel(int level) => (level + 6) % 7;

        private static void UpdateLogLevel(object sender, EventArgs e) => LogWrapper.LoggerFactory.LogControl.Level = GetLogLevelFromSelectedIndex((sender as ComboBoxEdit).SelectedIndex);

        private void UpdateDetailedTraceCheckState()
        {
            // Any level other than Off or Trace is shown as Indeterminate.
            switch ((LogLevel)Settings.Default.RuleEntryExitMessageLevel)
            {
                case LogLevel.Off:
                    detailedTraceCheckBox.CheckState = CheckState.Unchecked;
                    break;
                case LogLevel.Trace:
                    detailedTraceCheckBox.CheckState = CheckState.Checked;
                    break;
                default:
                    detailedTraceCheckBox.CheckState = CheckState.Indeterminate;
                    break;
            }
        }

        private void UpdateDetailedTraceAvailability(object sender, EventArgs e)
        {
            // Decided from the saved LogLevel setting, not the combo's selection. Enabled only for
            // value 1, which maps to index 0, the "Trace" entry.
            detailedTraceCheckBox.Enabled = Settings.Default.LogLevel == 1;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            logLevelComboBox.Font = Font;
            detailedTraceCheckBox.Font = Font;
            batchUpdateCheckBox.Font = Font;

            // Fonts are copied even in the designer, but LogControl is read only at run time.
            if (DesignMode)
            {
                return;
            }

            // The CheckedChanged handler is already attached, so a change here also writes
            // BatchUpdateMode.
            batchUpdateCheckBox.Checked = LogWrapper.LoggerFactory.LogControl.BatchUpdateMode;
        }

        public void ApplyTheme()
        {
            // Transparent backgrounds let the parent's theme show through, while the combo gets
            // the theme's edit background.
            BackColor = System.Drawing.Color.Transparent;
            mainPanel.BackColor = System.Drawing.Color.Transparent;
            logLevelLabel.BackColor = System.Drawing.Color.Transparent;
            detailedTraceCheckBox.BackColor = System.Drawing.Color.Transparent;
            batchUpdateCheckBox.BackColor = System.Drawing.Color.Transparent;
            logLevelComboBox.BackColor = ThemeState.EditBackgroundColor2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogLevelControls));
            mainPanel = new TableLayoutPanel();
            logLevelLabel = new Label();
            detailedTraceCheckBox = new CheckEdit();
            logLevelComboBox = new ComboBoxEdit();
            batchUpdateCheckBox = new CheckEdit();
            logLevelControlsToolTip = new ToolTip(components);
            mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)detailedTraceCheckBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)logLevelComboBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)batchUpdateCheckBox.Properties).BeginInit();
            SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(mainPanel, "mainPanel");
            mainPanel.Controls.Add(logLevelLabel, 0, 0);
            mainPanel.Controls.Add(detailedTraceCheckBox, 2, 0);
            mainPanel.Controls.Add(logLevelComboBox, 1, 0);
            mainPanel.Controls.Add(batchUpdateCheckBox, 4, 0);
            mainPanel.Name = "mainPanel";
            // 
            // logLevelLabel
            // 
            resources.ApplyResources(logLevelLabel, "logLevelLabel");
            logLevelLabel.Name = "logLevelLabel";
            // 
            // detailedTraceCheckBox
            // 
            resources.ApplyResources(detailedTraceCheckBox, "detailedTraceCheckBox");
            detailedTraceCheckBox.Name = "detailedTraceCheckBox";
            detailedTraceCheckBox.Properties.AutoWidth = true;
            detailedTraceCheckBox.Properties.Caption = resources.GetString("detailedTraceCheckBox.Properties.Caption");
            // 
            // logLevelComboBox
            // 
            resources.ApplyResources(logLevelComboBox, "logLevelComboBox");
            logLevelComboBox.Name = "logLevelComboBox";
            logLevelComboBox.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("logLevelComboBox.Properties.Buttons"))});
            // 
            // batchUpdateCheckBox
            // 
            resources.ApplyResources(batchUpdateCheckBox, "batchUpdateCheckBox");
            batchUpdateCheckBox.Name = "batchUpdateCheckBox";
            batchUpdateCheckBox.Properties.AutoWidth = true;
            batchUpdateCheckBox.Properties.Caption = resources.GetString("batchUpdateCheckBox.Properties.Caption");
            // 
            // LogLevelControls
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            Controls.Add(mainPanel);
            Name = "LogLevelControls";
            Load += new EventHandler(OnLoad);
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)detailedTraceCheckBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)logLevelComboBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)batchUpdateCheckBox.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The order must match the modulo mapping above: position i stands for LogLevel (i+1)%7.
        /// </summary>
        internal static readonly string[] loggingLevelStrings = ["Trace", "Debug", "Info", "Warn", "Error", "Fatal", "None"];
    }
}
