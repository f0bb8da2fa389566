// Stand-in for DevExpress WinForms (DevExpress.XtraLayout): a scrolling panel that holds the controls laid out in it; the user cannot rearrange them here.
namespace DevExpress.XtraLayout
{
    using System.Windows.Forms;

    public class LayoutControl : Panel
    {
        public LayoutControl()
        {
            AutoScroll = true;
        }

        public bool AllowCustomization { get; set; }

        // Removes every control laid out; with disposeItemAndControls they are disposed too.
        public void Clear(bool clearHiddenItems, bool disposeItemAndControls)
        {
            var controls = new Control[Controls.Count];
            Controls.CopyTo(controls, 0);
            Controls.Clear();
            if (disposeItemAndControls)
            {
                foreach (Control control in controls)
                {
                    control.Dispose();
                }
            }
        }
    }
}
