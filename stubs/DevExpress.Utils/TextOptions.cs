// Stand-in for DevExpress WinForms (DevExpress.Utils): text layout options of an appearance.
namespace DevExpress.Utils
{
    public class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
        public HKeyPrefix HotkeyPrefix { get; set; }
    }
}
