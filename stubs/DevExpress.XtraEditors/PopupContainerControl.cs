// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the panel of controls that a popup container editor drops down (hidden until then).
namespace DevExpress.XtraEditors
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class PopupContainerControl : Panel, ISupportInitialize
    {
        public PopupContainerControl()
        {
            Visible = false;
        }

        /// <summary>The editor whose popup shows the panel (null while none does).</summary>
        public PopupContainerEdit OwnerEdit { get; internal set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
