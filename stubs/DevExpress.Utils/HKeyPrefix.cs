// Stand-in for DevExpress WinForms (DevExpress.Utils): how an ampersand in text is shown.
namespace DevExpress.Utils
{
    public enum HKeyPrefix
    {
        Default,
        None,
        Show,
        Hide,
    }
}
