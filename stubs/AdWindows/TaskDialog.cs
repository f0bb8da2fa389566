// Stand-in for the host's task dialog library (Autodesk.Windows): a dialog with an instruction, content, details that expand, command-link or standard buttons and a verification check box; Show returns the number of the button pressed (0 when closed otherwise).
namespace Autodesk.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;

    /// <summary>
    /// Lays out a WinForms form in this stub, unlike the public class, which shows the Windows task
    /// dialog. MainIcon and ExpandFooterArea are never read here, so no icon is drawn and the
    /// details always sit above the check box instead of in a footer.
    /// </summary>
    public class TaskDialog
    {
        private static readonly (TaskDialogCommonButtons Button, int Result, string Text)[] s_common =
        {
            (TaskDialogCommonButtons.Ok, 1, "OK"), (TaskDialogCommonButtons.Yes, 6, "Yes"), (TaskDialogCommonButtons.No, 7, "No"),
            (TaskDialogCommonButtons.Retry, 4, "Retry"), (TaskDialogCommonButtons.Cancel, 2, "Cancel"), (TaskDialogCommonButtons.Close, 8, "Close"),
        };

        public string Id { get; set; }
        public string WindowTitle { get; set; }
        public string MainInstruction { get; set; }
        public string ContentText { get; set; }
        public string ExpandedText { get; set; }
        public bool ExpandFooterArea { get; set; }
        public string ExpandedControlText { get; set; }
        public string CollapsedControlText { get; set; }
        public string VerificationText { get; set; }
        public bool VerificationFlagChecked { get; set; }
        public bool AllowDialogCancellation { get; set; }
        public bool UseCommandLinks { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.Close;
        public List<TaskDialogButton> Buttons { get; } = new List<TaskDialogButton>();
        public TaskDialogCallback Callback { get; set; }
        public object CallbackData { get; set; }

        /// <summary>
        /// A dialog described in a file: an element whose attributes are the dialog's texts and whose Button
        /// elements (ButtonId, ButtonText) are its buttons; "{name}" in a text is replaced from the dictionary.
        /// </summary>
        public static TaskDialog CreateFromFile(string fileName, object resourceAssembly, IDictionary<string, string> replacements)
        {
            XElement root = XDocument.Load(fileName).Root;
            string Text(string name)
            {
                string value = (string)root.Attribute(name);
                return value == null || replacements == null ? value : replacements.Aggregate(value, (text, r) => text.Replace("{" + r.Key + "}", r.Value));
            }
            var dialog = new TaskDialog
            {
                WindowTitle = Text(nameof(WindowTitle)), MainInstruction = Text(nameof(MainInstruction)), ContentText = Text(nameof(ContentText)),
                ExpandedText = Text(nameof(ExpandedText)), VerificationText = Text(nameof(VerificationText)),
            };
            dialog.Buttons.AddRange(root.Elements("Button").Select(b => new TaskDialogButton { ButtonId = (int)b.Attribute("ButtonId"), ButtonText = (string)b.Attribute("ButtonText") }));
            return dialog;
        }

        /// <summary>
        /// A dialog described in a XAML resource of an assembly ("Assembly;component/path"): the stand-in reads no XAML
        /// (it has no WPF), so the dialog starts plain and the caller sets its texts and buttons.
        /// </summary>
        public static TaskDialog CreateFromFile(Uri resource, object resourceAssembly, IDictionary<string, string> replacements) => new TaskDialog();

        public int Show() => Show(IntPtr.Zero);

        public int Show(IntPtr owner)
        {
            bool verification = VerificationFlagChecked;
            int radio = 0;
            return Show(owner, ref verification, ref radio);
        }

        public int Show(IntPtr owner, ref bool verificationFlagChecked, ref int radioButtonResult)
        {
            int result = 0;
            using (var form = new Form { Text = WindowTitle ?? "", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ControlBox = AllowDialogCancellation })
            {
                var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12), WrapContents = false };
                form.Controls.Add(layout);
                if (!string.IsNullOrEmpty(MainInstruction))
                {
                    layout.Controls.Add(new Label { Text = MainInstruction, AutoSize = true, MaximumSize = new Size(480, 0), Font = new Font(form.Font.FontFamily, form.Font.Size * 1.3f) });
                }
                var content = new Label { Text = ContentText ?? "", AutoSize = true, MaximumSize = new Size(480, 0) };
                layout.Controls.Add(content);
                var details = new Label { Text = ExpandedText ?? "", AutoSize = true, MaximumSize = new Size(480, 0), Visible = false };
                var verification = new CheckBox { Text = VerificationText ?? "", AutoSize = true, Checked = verificationFlagChecked, Visible = !string.IsNullOrEmpty(VerificationText) };
                var active = new ActiveTaskDialog(id => { result = id; form.Close(); }, text => content.Text = text);
                // In this stub the callback only ever hears of button clicks, whereas the Windows
                // task dialog also calls it for other events, such as its creation.
                void Clicked(int id)
                {
                    // The callback may handle the click itself and keep the dialog open.
                    if (Callback == null || !Callback(active, new TaskDialogCallbackArgs { Notification = TaskDialogNotification.ButtonClicked, ButtonId = (IntPtr)id }, CallbackData))
                    {
                        result = id;
                        form.Close();
                    }
                }
                foreach (TaskDialogButton button in Buttons)
                {
                    var link = new Button { Text = button.ButtonText, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft, MinimumSize = new Size(UseCommandLinks ? 400 : 88, 0) };
                    int id = button.ButtonId;
                    link.Click += (sender, e) => Clicked(id);
                    layout.Controls.Add(link);
                }
                var commonRow = new FlowLayoutPanel { AutoSize = true };
                foreach (var common in s_common.Where(c => CommonButtons.HasFlag(c.Button) && c.Button != TaskDialogCommonButtons.None))
                {
                    var button = new Button { Text = common.Text, AutoSize = true };
                    int id = common.Result;
                    button.Click += (sender, e) => Clicked(id);
                    commonRow.Controls.Add(button);
                }
                if (!string.IsNullOrEmpty(ExpandedText))
                {
                    var toggle = new LinkLabel { Text = CollapsedControlText ?? "Details", AutoSize = true };
                    toggle.LinkClicked += (sender, e) =>
                    {
                        details.Visible = !details.Visible;
                        toggle.Text = details.Visible ? ExpandedControlText ?? toggle.Text : CollapsedControlText ?? toggle.Text;
                    };
                    layout.Controls.Add(toggle);
                }
                layout.Controls.Add(details);
                layout.Controls.Add(verification);
                layout.Controls.Add(commonRow);
                // Closing the form from its title bar leaves result at 0 in this stub, whereas the
                // Windows task dialog returns 2, the cancel result, when it is dismissed that way.
                form.ShowDialog(owner == IntPtr.Zero ? null : new Owner(owner));
                verificationFlagChecked = verification.Checked;
            }
            return result;
        }

        private sealed class Owner : IWin32Window
        {
            internal Owner(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
