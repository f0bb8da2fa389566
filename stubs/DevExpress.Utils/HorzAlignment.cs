// Stand-in for DevExpress WinForms (DevExpress.Utils): the horizontal place of a text.
namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far,
    }
}
