using System.Windows.Forms;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// The accessible object of a form: the root of the form's provider tree.
    /// </summary>
    public class FormAccessible : UiaAccessibleObjectBase
    {
        public FormAccessible(Form form)
            : base(form)
        {
        }

        public FormAccessible(Form form, UiaAccessibleObjectBase parent)
            : base(form, parent)
        {
        }
    }
}
