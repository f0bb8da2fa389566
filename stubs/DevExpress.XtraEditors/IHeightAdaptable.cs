// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a view info that tells the height its content needs at a width.
namespace DevExpress.XtraEditors.ViewInfo
{
    using DevExpress.Utils.Drawing;

    public interface IHeightAdaptable
    {
        int CalcHeight(GraphicsCache cache, int width);
    }
}
