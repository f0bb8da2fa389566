// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): what paints a skinnable form's border; the window manager draws the title bar
// here, so it only decides whether the form shows its help button.
namespace DevExpress.Skins.XtraForm
{
    using System.Windows.Forms;

    public class FormPainter
    {
        public FormPainter(Control owner, ISkinProvider provider)
        {
            Owner = owner;
            Provider = provider;
        }

        public Control Owner { get; }
        public ISkinProvider Provider { get; }

        protected virtual bool ShouldAddHelpButton(Form form) => form.HelpButton;

        internal bool AddsHelpButton(Form form) => ShouldAddHelpButton(form);
    }
}
