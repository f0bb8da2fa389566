// Stand-in for DevExpress WinForms (DevExpress.Utils): a behaviour that a behaviour manager attaches to a control.
namespace DevExpress.Utils.Behaviors
{
    using System.Windows.Forms;

    public abstract class Behavior
    {
        protected internal abstract void Attach(Control control);
    }
}
