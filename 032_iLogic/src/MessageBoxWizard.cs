/*
 * Collects a message, title, button set, icon and default button in a modal dialog, then either
 * turns them into one line of VB code that calls MessageBox.Show or shows a live preview of that
 * message box. ReadControls turns the three combo selections into both enum values and their VB
 * source spellings, and both OnOkButton and OnExtraButton call it first. The button combo drives
 * the default-button combo through its selection-change handler. The message text is treated as a
 * VB string expression: OK copies it verbatim into the code, while Preview parses its quoted
 * pieces and vbCr joins back into plain text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Common.Utility;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace iLogic
{
    [PersistWindowState]
    [DesignerGenerated]
    internal class MessageBoxWizard : CommonModalDialog
    {
        /// <summary>
        /// Output of the dialog: the generated MessageBox.Show line, set in this class only by
        /// OnOkButton, so it stays empty unless OK is handled.
        /// </summary>
        public string MessageBoxText { get; set; } = string.Empty;

        private string Message1;
        private string Title;

        /// <summary>
        /// VB source spellings of the selected options, such as "MessageBoxButtons.YesNo", filled
        /// by ReadControls and spliced into MessageBoxText.
        /// </summary>
        private string VbButton;
        private string VbIcon;
        private string VbDefaultBtn;

        /// <summary>
        /// Text and caption handed to the preview message box in OnExtraButton.
        /// </summary>
        private string Mytext;
        private string caption;

        /// <summary>
        /// Typed counterparts of VbButton, VbIcon and VbDefaultBtn, used for the preview.
        /// </summary>
        private MessageBoxButtons buttons;
        private MessageBoxIcon Myicon;
        private MessageBoxDefaultButton defaultButton;

        private IContainer components;

        internal CommonContextMenuStrip ContextMenuStrip1;
        internal ToolStripMenuItem VbcrToolStripMenuItem;
        internal ToolStripMenuItem ToolStripMenuItem2;
        internal ToolStripMenuItem ToolStripMenuItem3;
        internal ToolStripMenuItem ToolStripMenuItem4;
        private TableLayoutPanel tableLayoutPanelMain;
        internal Label LabelTitle;
        internal CommonTextEdit txtTitle;
        internal Label LabelIcon;
        internal DevExpress.XtraEditors.ComboBoxEdit cmbIcon;
        internal Label LabelButton;
        internal Label LabelDefaultButton;
        internal DevExpress.XtraEditors.ComboBoxEdit cmbButtons;
        internal CommonMemoEdit rtbMessageBox;
        private Label labelMessage;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDefaultButtons;

        // -----------------------------
        // Helper types
        // -----------------------------
        private class IconItem
        {
            /// <summary>
            /// Pairs an icon value with a localized label: the combo shows ToString, so the user
            /// sees the label, while ReadControls reads Value.
            /// </summary>
            private readonly MessageBoxIcon m_value;
            private readonly string m_displayText;

            public IconItem(MessageBoxIcon value, string displayText)
            {
                m_value = value;
                m_displayText = displayText;
            }

            public MessageBoxIcon Value => m_value;

            public override string ToString()
            {
                return m_displayText;
            }
        }

        private class DefaultButtonData
        {
            /// <summary>
            /// Holds the default-button position; the second field only supplies the label, e.g.
            /// Button2 with DialogResult.Cancel reads "Cancel" in the list.
            /// </summary>
            private readonly MessageBoxDefaultButton m_index;
            private readonly DialogResult m_displayText;

            public DefaultButtonData(MessageBoxDefaultButton index, DialogResult displayText)
            {
                m_index = index;
                m_displayText = displayText;
            }

            public MessageBoxDefaultButton Value => m_index;

            public override string ToString()
            {
                return m_displayText.ToString();
            }
        }

        // -----------------------------
        // Constructor
        // -----------------------------
        private readonly FormCover _formCover;

        public MessageBoxWizard()
        {
            Tag = "MessageBoxWizard";

            WinFormsTheme.ApplyTheme(this, true);

            // The cover is applied before the controls are built, brought to the front after the
            // combos are filled, and removed in OnShown once the form is visible.
            _formCover = new FormCover(this);
            _formCover.Apply();

            InitializeComponent();

            ExtraButton.Text = iLogic.My.Resources.StringsA1.Preview;

            // Must follow InitializeComponent, which creates the combos and gives cmbButtons the
            // SelectedIndexChanged handler that fills the default-button list.
            LoadButtonsCombo();
            LoadIconsCombo();

            _formCover.BringToFront();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Null-conditional, so a resize arriving before _formCover is assigned does not throw.
            _formCover?.OnResizeForm();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            RemoveCover();
        }

        private void RemoveCover()
        {
            _formCover?.Remove();
        }

        // -----------------------------
        // Form Load
        // -----------------------------
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            rtbMessageBox.Focus();
            rtbMessageBox.SelectionLength = 0;
            
            rtbMessageBox.EnableScrollbar(true);
            rtbMessageBox.BackColor = ThemeState.EditBackgroundColor;
            txtTitle.BackColor = ThemeState.EditBackgroundColor;

            ContextMenuStrip1.UpdateTheme();
        }

        // -----------------------------
        // Combo box population
        // -----------------------------
        private void LoadButtonsCombo()
        {
            cmbButtons.Properties.Items.BeginUpdate();

            // Enum.GetValues returns the values sorted by number, so index 0 is
            // MessageBoxButtons.OK; the items are the enum values themselves, which ReadControls
            // casts back.
            var buttonValues = (MessageBoxButtons[])Enum.GetValues(typeof(MessageBoxButtons));
            foreach (var value in buttonValues)
            {
                cmbButtons.Properties.Items.Add(value);
            }

            cmbButtons.SelectedIndex = 0;
            cmbButtons.Properties.Items.EndUpdate();
        }

        private void LoadIconsCombo()
        {
            cmbIcon.Properties.Items.BeginUpdate();

            // Two pairs share a value: Stop maps to Error and Exclamation to Warning, so either
            // label of a pair yields the same generated code and preview icon.
            cmbIcon.Properties.Items.AddRange(new object[]
            {
                new IconItem(MessageBoxIcon.Error, iLogic.My.Resources.StringsA1.Error),
                new IconItem(MessageBoxIcon.Warning, iLogic.My.Resources.StringsA1.Exclamation),
                new IconItem(MessageBoxIcon.Information, iLogic.My.Resources.StringsA1.Information),
                new IconItem(MessageBoxIcon.None, iLogic.My.Resources.StringsA1.None),
                new IconItem(MessageBoxIcon.Question, iLogic.My.Resources.StringsA1.Question),
                new IconItem(MessageBoxIcon.Error, iLogic.My.Resources.StringsA1.Stop),
                new IconItem(MessageBoxIcon.Warning, iLogic.My.Resources.StringsA1.Warning)
            });

            cmbIcon.SelectedIndex = 0;
            cmbIcon.Properties.Items.EndUpdate();
        }

        private void UpdateDefaultButtonCombo()
        {
            comboBoxEditDefaultButtons.Properties.Items.BeginUpdate();
            // Rebuilt on each change of button set so only existing positions are offered: OK gets
            // Button1 only, two-button sets get Button1 and Button2, three-button sets get Button1
            // to Button3.
            comboBoxEditDefaultButtons.Properties.Items.Clear();

            switch ((MessageBoxButtons)cmbButtons.SelectedItem)
            {
                case MessageBoxButtons.OK:
                    comboBoxEditDefaultButtons.Properties.Items.Add(
                        new DefaultButtonData(MessageBoxDefaultButton.Button1, DialogResult.OK));
                    break;

                case MessageBoxButtons.OKCancel:
                    comboBoxEditDefaultButtons.Properties.Items.AddRange(new object[]
                    {
                        new DefaultButtonData(MessageBoxDefaultButton.Button1, DialogResult.OK),
                        new DefaultButtonData(MessageBoxDefaultButton.Button2, DialogResult.Cancel)
                    });
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    comboBoxEditDefaultButtons.Properties.Items.AddRange(new object[]
                    {
                        new DefaultButtonData(MessageBoxDefaultButton.Button1, DialogResult.Abort),
                        new DefaultButtonData(MessageBoxDefaultButton.Button2, DialogResult.Retry),
                        new DefaultButtonData(MessageBoxDefaultButton.Button3, DialogResult.Ignore)
                    });
                    break;

                case MessageBoxButtons.YesNoCancel:
                    comboBoxEditDefaultButtons.Properties.Items.AddRange(new object[]
                    {
                        new DefaultButtonData(MessageBoxDefaultButton.Button1, DialogResult.Yes),
                        new DefaultButtonData(MessageBoxDefaultButton.Button2, DialogResult.No),
                        new DefaultButtonData(MessageBoxDefaultButton.Button3, DialogResult.Cancel)
                    });
                    break;

                case MessageBoxButtons.YesNo:
                    comboBoxEditDefaultButtons.Properties.Items.AddRange(new object[]
                    {
                        new DefaultButtonData(MessageBoxDefaultButton.Button1, DialogResult.Yes),
                        new DefaultButtonData(MessageBoxDefaultButton.Button2, DialogResult.No)
                    });
                    break;

                case MessageBoxButtons.RetryCancel:
                    comboBoxEditDefaultButtons.Properties.Items.AddRange(new object[]
                    {
                        new DefaultButtonData(MessageBoxDefaultButton.Button1, DialogResult.Retry),
                        new DefaultButtonData(MessageBoxDefaultButton.Button2, DialogResult.Cancel)
                    });
                    break;

                // .NET Framework has no CancelTryContinue (nor TryAgain and Continue results), and the
                // list above holds only the values of the enum, so its case goes.
            }

            // Resets to Button1 after every change, so a Button3 choice is not carried over to a
            // two-button set.
            comboBoxEditDefaultButtons.SelectedIndex = 0;
            comboBoxEditDefaultButtons.Properties.Items.EndUpdate();
        }

        // -----------------------------
        // OK Button
        // -----------------------------
        protected override void OnOkButton()
        {
            // Must run first so the Vb fragments match the current selections.
            ReadControls();

            Title = txtTitle.Text;
            Message1 = rtbMessageBox.Text;

            // The message goes in as typed, so it must already be a VB string expression, while
            // the title is wrapped in quotes; e.g. "Hi", title Test, YesNo, Question, Button2
            // gives i = MessageBox.Show("Hi", "Test", MessageBoxButtons.YesNo,
            // MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) followed by a carriage
            // return.
            MessageBoxText =
                "i = MessageBox.Show(" +
                Message1 + ", " +
                Strings.Chr(34) + Title + Strings.Chr(34) + ", " +
                VbButton + ", " +
                VbIcon + ", " +
                VbDefaultBtn +
                ")" + "\r";
        }

        // -----------------------------
        // Extra Button
        // -----------------------------
        protected override void OnExtraButton()
        {
            ReadControls();

            string[] arrayOfStrings = null;
            var richTextBox1 = new RichTextBox();

            richTextBox1.Clear();
            // The separator string holds a quote, a carriage return and a quote, so Split cuts at
            // every double quote or CR character; e.g. "Hello" & vbCr & "World" splits into "",
            // Hello, " & vbCr & ", World, "".
            arrayOfStrings = rtbMessageBox.Text.Split(
                (Strings.Chr(34) + "\r" + Strings.Chr(34)).ToCharArray());

            // The text must start and end with a double quote; otherwise a formatting hint is
            // shown and no preview appears.
            if (string.IsNullOrEmpty(rtbMessageBox.Text) ||
                char.Parse(Strings.Left(rtbMessageBox.Text, 1)) != Strings.Chr(34) ||
                char.Parse(Strings.Right(rtbMessageBox.Text, 1)) != Strings.Chr(34))
            {
                Autodesk.iLogic.CommonUI.UI.OurMessageBox.Show(iLogic.My.Resources.StringsA1.MessageBoxWizardFormatting, iLogic.My.Resources.Titles.iLogic);
                rtbMessageBox.Focus();
                return;
            }

            for (int i = 0; i <= Information.UBound(arrayOfStrings, 1); i++)
            {
                // Empty pieces and bare vbCr joins carry no text of their own and are dropped.
                if (!string.IsNullOrEmpty(arrayOfStrings[i]) &&
                    arrayOfStrings[i] != "vbCr " &&
                    arrayOfStrings[i] != " vbCr " &&
                    arrayOfStrings[i] != " & vbCr & ")
                {
                    try
                    {
                        // A piece starting with " &" joins a non-literal expression such as a
                        // variable, which the preview shows as literal text; e.g. "A" & x & "B"
                        // previews as A & x & B.
                        if (Strings.Left(arrayOfStrings[i], 2) == " &")
                        {
                            int selectionStart = 0;
                            selectionStart = Strings.Len(richTextBox1.Text);

                            richTextBox1.SelectionStart = selectionStart;
                            richTextBox1.AppendText(arrayOfStrings[i]);
                        }
                        else if (Strings.Right(arrayOfStrings[i + 1], 9) == "& vbCr & ")
                        {
                            // Reached when the next piece is a vbCr join, so this literal ends a
                            // line: in the example, Hello gets a CR and World follows it. Reading
                            // i + 1 stays in range for that text because a closing quote leaves an
                            // empty last piece, which is skipped.
                            richTextBox1.AppendText(arrayOfStrings[i] + "\r");
                        }
                        else
                        {
                            richTextBox1.AppendText(arrayOfStrings[i]);
                        }
                    }
                    catch
                    {
                        // An exception while adding a piece shows a second formatting hint, and
                        // the loop goes on with the next piece.
                        Autodesk.iLogic.CommonUI.UI.OurMessageBox.Show(iLogic.My.Resources.StringsA1.MessageBoxWizardFormatting2, iLogic.My.Resources.Titles.iLogic);
                    }
                }
            }

            Mytext = richTextBox1.Text;
            caption = txtTitle.Text;

            // Uses the typed values from ReadControls, so the preview shows the same buttons, icon
            // and default button as the generated code.
            System.Windows.Forms.MessageBox.Show(Mytext, caption, buttons, Myicon, defaultButton);
        }

        // -----------------------------
        // Context menu (VbCr, quote, etc.)
        // -----------------------------
        private void VbcrToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Inserts a quote, a vbCr join and a quote at the caret, closing the current literal,
            // adding a line break and opening a new literal, which is the pattern OnExtraButton
            // turns into a line break.
            rtbMessageBox.Text = rtbMessageBox.Text.Insert(
                rtbMessageBox.SelectionStart,
                Strings.Chr(34) + " & vbCr & " + Strings.Chr(34));
        }

        private void ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            rtbMessageBox.Text = rtbMessageBox.Text.Insert(
                rtbMessageBox.SelectionStart,
                Conversions.ToString(Strings.Chr(34)));
        }

        private void ToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            // Inserts a join with an empty slot between the ampersands for an expression; the
            // preview shows whatever is typed there as literal text.
            rtbMessageBox.Text = rtbMessageBox.Text.Insert(
                rtbMessageBox.SelectionStart,
                Strings.Chr(34) + " &  & " + Strings.Chr(34));
        }

        private void ToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            rtbMessageBox.Text = rtbMessageBox.Text.Insert(
                rtbMessageBox.SelectionStart,
                "&");
        }

        // -----------------------------
        // Combo box events
        // -----------------------------
        private void cmbButtons_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDefaultButtonCombo();
        }

        // -----------------------------
        // Read controls → VB strings
        // -----------------------------
        private void ReadControls()
        {
            buttons = (MessageBoxButtons)cmbButtons.SelectedItem;
            // Concatenating the enum uses its name, so OKCancel gives
            // "MessageBoxButtons.OKCancel".
            VbButton = "MessageBoxButtons." + buttons;

            Myicon = ((IconItem)cmbIcon.SelectedItem).Value;
            VbIcon = "MessageBoxIcon." + Myicon;

            // Relies on UpdateDefaultButtonCombo having filled and selected this list; the switch
            // covers Button1 to Button3, the only positions that list offers.
            var defaultData = (DefaultButtonData)comboBoxEditDefaultButtons.SelectedItem;
            defaultButton = defaultData.Value;

            switch (defaultData.Value)
            {
                case MessageBoxDefaultButton.Button1:
                    VbDefaultBtn = "MessageBoxDefaultButton.Button1";
                    break;
                case MessageBoxDefaultButton.Button2:
                    VbDefaultBtn = "MessageBoxDefaultButton.Button2";
                    break;
                case MessageBoxDefaultButton.Button3:
                    VbDefaultBtn = "MessageBoxDefaultButton.Button3";
                    break;
            }
        }

        // -----------------------------
        // Designer
        // -----------------------------
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Releases the container that owns the context menu; base.Dispose runs even if
                // that throws.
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
        /// Builds the controls in a two-column table, wires the four context-menu items to their
        /// insert handlers and the button combo to UpdateDefaultButtonCombo, and attaches the
        /// context menu to the message editor.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(MessageBoxWizard));
            ContextMenuStrip1 = new CommonContextMenuStrip(components);
            VbcrToolStripMenuItem = new ToolStripMenuItem();
            ToolStripMenuItem3 = new ToolStripMenuItem();
            ToolStripMenuItem2 = new ToolStripMenuItem();
            ToolStripMenuItem4 = new ToolStripMenuItem();
            tableLayoutPanelMain = new TableLayoutPanel();
            cmbButtons = new DevExpress.XtraEditors.ComboBoxEdit();
            cmbIcon = new DevExpress.XtraEditors.ComboBoxEdit();
            txtTitle = new CommonTextEdit();
            LabelIcon = new Label();
            LabelDefaultButton = new Label();
            LabelTitle = new Label();
            rtbMessageBox = new CommonMemoEdit();
            labelMessage = new Label();
            LabelButton = new Label();
            comboBoxEditDefaultButtons = new DevExpress.XtraEditors.ComboBoxEdit();
            ContextMenuStrip1.SuspendLayout();
            tableLayoutPanelMain.SuspendLayout();
            ((ISupportInitialize)cmbButtons.Properties).BeginInit();
            ((ISupportInitialize)cmbIcon.Properties).BeginInit();
            ((ISupportInitialize)txtTitle.Properties).BeginInit();
            ((ISupportInitialize)rtbMessageBox.Properties).BeginInit();
            ((ISupportInitialize)comboBoxEditDefaultButtons.Properties).BeginInit();
            SuspendLayout();

            // ContextMenuStrip1
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { VbcrToolStripMenuItem, ToolStripMenuItem3, ToolStripMenuItem2, ToolStripMenuItem4 });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            resources.ApplyResources(ContextMenuStrip1, "ContextMenuStrip1");

            // VbcrToolStripMenuItem
            VbcrToolStripMenuItem.Name = "VbcrToolStripMenuItem";
            resources.ApplyResources(VbcrToolStripMenuItem, "VbcrToolStripMenuItem");
            VbcrToolStripMenuItem.Click += VbcrToolStripMenuItem_Click;

            // ToolStripMenuItem3
            ToolStripMenuItem3.Name = "ToolStripMenuItem3";
            resources.ApplyResources(ToolStripMenuItem3, "ToolStripMenuItem3");
            ToolStripMenuItem3.Click += ToolStripMenuItem3_Click;

            // ToolStripMenuItem2
            ToolStripMenuItem2.Name = "ToolStripMenuItem2";
            resources.ApplyResources(ToolStripMenuItem2, "ToolStripMenuItem2");
            ToolStripMenuItem2.Click += ToolStripMenuItem2_Click;

            // ToolStripMenuItem4
            ToolStripMenuItem4.Name = "ToolStripMenuItem4";
            resources.ApplyResources(ToolStripMenuItem4, "ToolStripMenuItem4");
            ToolStripMenuItem4.Click += ToolStripMenuItem4_Click;

            // tableLayoutPanelMain
            resources.ApplyResources(tableLayoutPanelMain, "tableLayoutPanelMain");
            tableLayoutPanelMain.Controls.Add(cmbButtons, 0, 5);
            tableLayoutPanelMain.Controls.Add(cmbIcon, 1, 1);
            tableLayoutPanelMain.Controls.Add(txtTitle, 0, 1);
            tableLayoutPanelMain.Controls.Add(LabelIcon, 1, 0);
            tableLayoutPanelMain.Controls.Add(LabelDefaultButton, 1, 4);
            tableLayoutPanelMain.Controls.Add(LabelTitle, 0, 0);
            tableLayoutPanelMain.Controls.Add(rtbMessageBox, 0, 3);
            tableLayoutPanelMain.Controls.Add(labelMessage, 0, 2);
            tableLayoutPanelMain.Controls.Add(LabelButton, 0, 4);
            tableLayoutPanelMain.Controls.Add(comboBoxEditDefaultButtons, 1, 5);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";

            // cmbButtons
            resources.ApplyResources(cmbButtons, "cmbButtons");
            cmbButtons.Name = "cmbButtons";
            cmbButtons.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cmbButtons.Properties.Buttons"))
            });
            cmbButtons.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbButtons.SelectedIndexChanged += cmbButtons_SelectedIndexChanged;

            // cmbIcon
            resources.ApplyResources(cmbIcon, "cmbIcon");
            cmbIcon.Name = "cmbIcon";
            cmbIcon.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cmbIcon.Properties.Buttons"))
            });
            cmbIcon.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            // txtTitle
            resources.ApplyResources(txtTitle, "txtTitle");
            txtTitle.Name = "txtTitle";

            // LabelIcon
            resources.ApplyResources(LabelIcon, "LabelIcon");
            LabelIcon.Name = "LabelIcon";

            // LabelDefaultButton
            resources.ApplyResources(LabelDefaultButton, "LabelDefaultButton");
            LabelDefaultButton.Name = "LabelDefaultButton";

            // LabelTitle
            resources.ApplyResources(LabelTitle, "LabelTitle");
            LabelTitle.Name = "LabelTitle";

            // rtbMessageBox
            tableLayoutPanelMain.SetColumnSpan(rtbMessageBox, 2);
            resources.ApplyResources(rtbMessageBox, "rtbMessageBox");
            rtbMessageBox.Name = "rtbMessageBox";
            rtbMessageBox.Properties.ContextMenuStrip = ContextMenuStrip1;

            // labelMessage
            resources.ApplyResources(labelMessage, "labelMessage");
            labelMessage.Name = "labelMessage";

            // LabelButton
            resources.ApplyResources(LabelButton, "LabelButton");
            LabelButton.Name = "LabelButton";

            // comboBoxEditDefaultButtons
            resources.ApplyResources(comboBoxEditDefaultButtons, "comboBoxEditDefaultButtons");
            comboBoxEditDefaultButtons.Name = "comboBoxEditDefaultButtons";
            comboBoxEditDefaultButtons.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxEditDefaultButtons.Properties.Buttons"))
            });
            comboBoxEditDefaultButtons.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            // MessageBoxWizard
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanelMain);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "MessageBoxWizard";
            ShowExtraButton = true;
            Controls.SetChildIndex(tableLayoutPanelMain, 0);
            ContextMenuStrip1.ResumeLayout(false);
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            ((ISupportInitialize)cmbButtons.Properties).EndInit();
            ((ISupportInitialize)cmbIcon.Properties).EndInit();
            ((ISupportInitialize)txtTitle.Properties).EndInit();
            ((ISupportInitialize)rtbMessageBox.Properties).EndInit();
            ((ISupportInitialize)comboBoxEditDefaultButtons.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
