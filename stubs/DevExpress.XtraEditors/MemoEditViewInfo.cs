// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the layout of a memo editor; its height is that of its text wrapped at a width.
namespace DevExpress.XtraEditors.ViewInfo
{
    using System.Drawing;
    using DevExpress.Utils.Drawing;

    public class MemoEditViewInfo : BaseEditViewInfo, IHeightAdaptable
    {
        internal MemoEditViewInfo(MemoEdit editor)
            : base(editor)
        {
        }

        public int CalcHeight(GraphicsCache cache, int width)
        {
            string text = Editor.Text.Length == 0 ? " " : Editor.Text;
            SizeF size = cache.Graphics.MeasureString(text, Appearance.Font, width > 0 ? width : 1);
            return (int)System.Math.Ceiling(size.Height);
        }
    }
}
