// Stand-in for DevExpress WinForms (DevExpress.Utils): what gives a painter its skin (a look and feel).
namespace DevExpress.Skins
{
    public interface ISkinProvider
    {
        string SkinName { get; }
    }
}
