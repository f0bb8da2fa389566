// Stand-in for DevExpress WPF editors: how a track bar is drawn; the plain style is a single value.
namespace DevExpress.Xpf.Editors
{
    public class TrackBarStyleSettings
    {
    }
}
