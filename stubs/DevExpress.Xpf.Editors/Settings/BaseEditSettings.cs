// Stand-in for DevExpress WPF editors: the editor settings that a grid column shows its cells with.
namespace DevExpress.Xpf.Editors.Settings
{
    using System.Windows;

    public class BaseEditSettings : DependencyObject
    {
    }
}
