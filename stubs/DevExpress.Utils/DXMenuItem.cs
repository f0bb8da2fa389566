// Stand-in for DevExpress WinForms (DevExpress.Utils): an item of a popup menu: caption, tag, state and click.
namespace DevExpress.Utils.Menu
{
    using System;

    public class DXMenuItem
    {
        public DXMenuItem()
        {
        }

        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            if (click != null)
            {
                Click += click;
            }
        }

        public string Caption { get; set; } = "";
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }

        public event EventHandler Click;

        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}
