// Stand-in for DevExpress WPF editors: text cells, wrapped or not.
namespace DevExpress.Xpf.Editors.Settings
{
    using System.Windows;

    public class TextEditSettings : BaseEditSettings
    {
        public TextWrapping TextWrapping { get; set; }
    }
}
