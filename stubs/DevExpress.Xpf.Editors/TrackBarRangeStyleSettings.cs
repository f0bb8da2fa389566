// Stand-in for DevExpress WPF editors: the range style, a track bar whose value is its selection start and end.
namespace DevExpress.Xpf.Editors
{
    public class TrackBarRangeStyleSettings : TrackBarStyleSettings
    {
    }
}
