// Stand-in for DevExpress WinForms (DevExpress.Utils): a setting that may take its default.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default,
    }
}
