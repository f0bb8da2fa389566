// Stand-in for DevExpress WinForms (DevExpress.Utils): a skin, reduced to the colours of its controls.
namespace DevExpress.Skins
{
    using System.Drawing;

    public class Skin
    {
        public Skin(string name, Color control, Color controlText, Color window, Color windowText)
        {
            Name = name;
            Control = control;
            ControlText = controlText;
            Window = window;
            WindowText = windowText;
        }

        public string Name { get; }
        public Color Control { get; }
        public Color ControlText { get; }
        public Color Window { get; }
        public Color WindowText { get; }
    }
}
