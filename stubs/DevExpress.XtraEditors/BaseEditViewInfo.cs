// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the computed layout of an editor: its client and text-box rectangles.
namespace DevExpress.XtraEditors.ViewInfo
{
    using System.Drawing;
    using DevExpress.Utils;
    using DevExpress.Utils.Drawing;

    public class BaseEditViewInfo
    {
        internal BaseEditViewInfo(TextEdit editor)
        {
            Editor = editor;
            ClientRect = Rectangle.Inflate(new Rectangle(Point.Empty, editor.Size), -BorderWidth(editor), -BorderWidth(editor));
            MaskBoxRect = editor.MaskBox.Bounds;
            Appearance = new AppearanceObject { Font = editor.Font };
            BorderPainter = new ObjectPainter(BorderWidth(editor));
        }

        internal TextEdit Editor { get; }
        public Rectangle ClientRect { get; }
        public Rectangle MaskBoxRect { get; }
        public AppearanceObject Appearance { get; }
        public ObjectPainter BorderPainter { get; }

        private static int BorderWidth(TextEdit editor) => editor.BorderStyle == Controls.BorderStyles.NoBorder ? 0 : 1;
    }
}
