/*
 * Modal Windows Forms dialog that lets a user pick one item from a list, with a title, a list
 * label and read-only instructions. OnLoad applies the requested size and fills the list. It fits
 * the list width when no width was set, and preselects the default value by text or by number.
 * ChosenItem then reads the selection, which is null if nothing was picked.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.Runtime;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.iLogic.RuntimeDialogs
{
    [DesignerGenerated]
    public class InputListBoxDialog : Form
    {
        /// <summary>
        /// Enumerated once in OnLoad; null leaves the list empty and skips sizing and default
        /// selection.
        /// </summary>
        private IEnumerable ListItems;
        private object DefaultValue;
        private int heightWanted;
        private int widthWanted;
        /// <summary>
        /// Upper limit, in pixels, for the automatic list width.
        /// </summary>
        private const int MaximumAutoWidth = 1000;
        internal Button OK_Button;
        internal ListBox ListBox1;
        internal Label Label1;
        internal Label Label2;
        internal RichTextBox RichTextBox1;
        private TableLayoutPanel tableLayoutPanel1;

        public InputListBoxDialog(string DialogTitle, string ListName, string Instructions, IEnumerable items, object defaultValue)
        {
            InitializeComponent();
            Text = DialogTitle;
            RichTextBox1.Text = Instructions;
            ListItems = items;
            DefaultValue = defaultValue;
            Label1.Text = ListName;
        }

        /// <summary>
        /// Width and height are in device-independent units; OnLoad converts them to pixels for the
        /// current DPI.
        /// </summary>
        public InputListBoxDialog(string DialogTitle, string ListName, string Instructions, IEnumerable items, object defaultValue, int width, int height)
            : this(DialogTitle, ListName, Instructions, items, defaultValue)
        {
            heightWanted = height;
            widthWanted = width;
        }

        public object ChosenItem
        {
            get { return ListBox1.SelectedItem; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (ListItems is null)
            {
                return;
            }
            var dpiConverter = new DpiConverter(this);
            widthWanted = dpiConverter.DipToPixelsInX(widthWanted);
            heightWanted = dpiConverter.DipToPixelsInY(heightWanted);
            var widthWasSet = false;
            // A requested size takes effect only when the converted value exceeds the form's
            // MinimumSize; otherwise the designed size stays.
            if (widthWanted > MinimumSize.Width)
            {
                Width = widthWanted;
                widthWasSet = true;
            }
            if (heightWanted > MinimumSize.Height)
            {
                Height = heightWanted;
            }
            foreach (var item in ListItems)
            {
                ListBox1.Items.Add(item);
            }
            if (!widthWasSet)
            {
                AdjustListBoxWidth();
            }
            // The text match runs first, and only items that are strings can match it. Otherwise
            // both sides are converted to numbers and matched within 1e-6, so an Integer default 3
            // selects a Double item 3.0. Any item that cannot be converted throws, which ends the
            // search with nothing selected, even if a later item would have matched.
            if (DefaultValue != null)
            {
                var defaultText = DefaultValue.ToString();
                if (ListBox1.Items.Contains(defaultText))
                {
                    ListBox1.SelectedItem = defaultText;
                    return;
                }
                try
                {
                    var defaultNumber = Convert.ToDouble(DefaultValue);
                    foreach (var item in ListBox1.Items)
                    {
                        var itemNumber = Convert.ToDouble(item);
                        if (Math.Abs(defaultNumber - itemNumber) < 1e-6)
                        {
                            ListBox1.SelectedItem = item;
                            break;
                        }
                    }
                }
                catch
                {
                    // not a numeric value: leave the selection empty
                }
            }
        }

        private void AdjustListBoxWidth()
        {
            if (ListBox1.Items.Count == 0)
            {
                return;
            }
            var maxTextWidth = 0f;
            using (var graphics = ListBox1.CreateGraphics())
            {
                foreach (var item in ListBox1.Items)
                {
                    var textSize = graphics.MeasureString(item.ToString(), ListBox1.Font);
                    if (textSize.Width > maxTextWidth)
                    {
                        maxTextWidth = textSize.Width;
                    }
                }
            }
            // Adds 16 pixels of room to the widest measured text, then clamps the result. For
            // example, widest text of 200.4 pixels gives 216, which is raised to the list's
            // minimum width if needed and capped at 1000.
            var listWidth = (int)maxTextWidth + 16;
            listWidth = Math.Max(listWidth, ListBox1.MinimumSize.Width);
            ListBox1.Width = Math.Min(listWidth, MaximumAutoWidth);
        }

        /// <summary>
        /// Resizes the instructions box to its content height plus 5 pixels, so the text shows
        /// without scrolling.
        /// </summary>
        private void OnTextboxContentsResized(object sender, ContentsResizedEventArgs e)
        {
            ((RichTextBox)sender).Height = e.NewRectangle.Height + 5;
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            var resources = new InAssemblyComponentResourceManager(typeof(InputListBoxDialog));
            OK_Button = new Button();
            ListBox1 = new ListBox();
            Label1 = new Label();
            Label2 = new Label();
            RichTextBox1 = new RichTextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            //
            // OK_Button
            //
            resources.ApplyResources(OK_Button, "OK_Button");
            OK_Button.DialogResult = DialogResult.OK;
            OK_Button.Name = "OK_Button";
            //
            // ListBox1
            //
            resources.ApplyResources(ListBox1, "ListBox1");
            ListBox1.FormattingEnabled = true;
            ListBox1.Name = "ListBox1";
            //
            // Label1
            //
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            //
            // Label2
            //
            resources.ApplyResources(Label2, "Label2");
            Label2.Name = "Label2";
            //
            // RichTextBox1
            //
            RichTextBox1.BackColor = SystemColors.ControlDark;
            resources.ApplyResources(RichTextBox1, "RichTextBox1");
            RichTextBox1.Name = "RichTextBox1";
            RichTextBox1.ReadOnly = true;
            RichTextBox1.TabStop = false;
            RichTextBox1.ContentsResized += OnTextboxContentsResized;
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(Label1, 0, 0);
            tableLayoutPanel1.Controls.Add(OK_Button, 0, 4);
            tableLayoutPanel1.Controls.Add(ListBox1, 0, 1);
            tableLayoutPanel1.Controls.Add(RichTextBox1, 0, 3);
            tableLayoutPanel1.Controls.Add(Label2, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // InputListBoxDialog
            //
            AcceptButton = OK_Button;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputListBoxDialog";
            ShowInTaskbar = false;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
