using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;


namespace Autodesk.iLogic.Runtime
{
    public partial class InputListBoxDialog : Form
    {
        private IEnumerable ListItems;
        private object DefaultValue;
        private int heightWanted;
        private int widthWanted;
        // Don't autmatically fill the screen in x
        private const int MaximumAutoWidth = 1000;

        // All items must be convertable to a string via AsString or ToString.

        public InputListBoxDialog(string DialogTitle, string ListName,
                                  string Instructions, IEnumerable items, object defaultValue)
        {
            InitializeComponent();
            Text = DialogTitle;
            RichTextBox1.Text = Instructions;
            ListItems = items;
            DefaultValue = defaultValue;
            Label1.Text = ListName;
        }

        public InputListBoxDialog(string DialogTitle, string ListName,
                                  string Instructions, IEnumerable items, object defaultValue,
                                  int width, int height) : this(DialogTitle,  ListName, Instructions,  items,  defaultValue)

        {
            // Width and height are in device-independent units and are converted to pixels in
            // OnLoad. The shorter constructor leaves both at 0, which keeps the designer size.
            heightWanted = height;
            widthWanted = width;
        }

        public object ChosenItem
        {
            get { return ListBox1.SelectedItem; }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
			// With no items, the list stays empty and the dialog keeps its designer size.
			if (ListItems == null)
            {
                return;
            }
            var converter = new DpiConverter(this);
            widthWanted = converter.DipToPixelsInX(widthWanted);
            heightWanted = converter.DipToPixelsInY(heightWanted);
            bool widthChanged = false;
            // A size is applied only if it exceeds MinimumSize, so 0 means "not specified".
            if (widthWanted > MinimumSize.Width)
            {
                Width = widthWanted;
                widthChanged = true;
            }
            if (heightWanted > MinimumSize.Height)
            {
                Height = heightWanted;
            }


            foreach (var item in ListItems)
            {
                ListBox1.Items.Add(item);
            }

            // The list box is sized to its contents only when no explicit width was applied.
            if (!widthChanged) AdjustListBoxWidth();
            // Chose the default value if non null.

            if (DefaultValue != null)
            {
                string defaultString = DefaultValue.ToString();
                // Contains compares with Equals, so this finds only string items equal to the
                // default's text.
                if (ListBox1.Items.Contains(defaultString))
                {
                    ListBox1.SelectedItem = defaultString;
                }
                else
                {
                    // assume if defaultValue isn't in the list as a string, it might be a number for which
                    // identically valued numbers can result in different strings.
                    double d = 0;
                    try
                    {
                        // Numeric fallback: the first item within 0.000001 of the default is
                        // selected. An item that cannot be converted throws and ends the search,
                        // leaving nothing selected from that point on.
                        d = Convert.ToDouble(DefaultValue);

                        foreach (var item in ListBox1.Items)
                        {
                            double db = Convert.ToDouble(item);
                            if (Math.Abs(d - db) < 0.000001)
                            {
                                ListBox1.SelectedItem = item; break;
                            }
                        }
                    }
                    catch
                    {
                        // No response since the default just ends up not matching any of the
                        // list items.
                    }


                }
            }
        }
        private void AdjustListBoxWidth()
        {
            if (ListBox1.Items.Count == 0) return;
            // Measure widths of items to adjust listbox width.
            // You must use a graphics object to make the measurement which
            // we don't have until we create one from the control.
            float maxLen = 0f;
            using (var g = ListBox1.CreateGraphics())
            {
                foreach (var item in ListBox1.Items)
                {
                    string stringItem = item.ToString();
                    SizeF s = g.MeasureString(stringItem, ListBox1.Font);
                    if (s.Width > maxLen)
                        maxLen = s.Width;
                }
            }
            // Example: a widest item of 120.7 px gives 136. The result is then kept between the
            // list box's minimum width and MaximumAutoWidth.
            int iWidth = (int)maxLen + 16;  // plus some padding
            iWidth = Math.Max(iWidth, ListBox1.MinimumSize.Width);
            ListBox1.Width = Math.Min(iWidth, MaximumAutoWidth);
        }

        private void OnTextboxContentsResized(object sender, ContentsResizedEventArgs e)
        {
            RichTextBox tb = (RichTextBox)sender;
            // Grows the read-only instructions box to fit its text plus 5 px.
            tb.Height = e.NewRectangle.Height + 5;
        }
    }
}
