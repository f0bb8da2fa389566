// Stand-in for DevExpress WinForms (DevExpress.Utils): a control painted after its look and feel.
namespace DevExpress.LookAndFeel
{
    public interface ISupportLookAndFeel
    {
        UserLookAndFeel LookAndFeel { get; }
    }
}
