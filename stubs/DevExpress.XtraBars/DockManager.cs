// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the dock panels of a form: their sizes are reported (Sizing) as they change, and their places, sizes and texts are saved to and restored from a stream (XML).
namespace DevExpress.XtraBars.Docking
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;

    public class DockManager : Component
    {
        private readonly Dictionary<DockPanel, Size> m_sizes = new Dictionary<DockPanel, Size>();

        public DockManager()
        {
            RootPanels = new DockPanelCollection(this);
        }

        public DockManager(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public ContainerControl Form { get; set; }
        public BarAndDockingController Controller { get; set; }
        public DockPanelCollection RootPanels { get; }
        public List<string> TopZIndexControls { get; } = new List<string>();
        public DockManagerSerializationOptions SerializationOptions { get; } = new DockManagerSerializationOptions();

        public event SizingEventHandler Sizing;

        /// <summary>
        /// Writes only the root panels' ID, dock style, width, height and text as flat Panel
        /// elements, while a DevExpress layout also holds nested, tabbed and floating panels.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            new XElement("Layout", RootPanels.Select(p => new XElement("Panel", new XAttribute("ID", p.ID), new XAttribute("Dock", p.Dock),
                new XAttribute("Width", p.Width), new XAttribute("Height", p.Height), new XAttribute("Text", p.Text ?? "")))).Save(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            foreach (XElement saved in XDocument.Load(stream).Root.Elements("Panel"))
            {
                DockPanel panel = RootPanels.FirstOrDefault(p => p.ID.ToString() == (string)saved.Attribute("ID"));
                if (panel != null)
                {
                    panel.Dock = (DockingStyle)System.Enum.Parse(typeof(DockingStyle), (string)saved.Attribute("Dock"));
                    panel.Size = new Size((int)saved.Attribute("Width"), (int)saved.Attribute("Height"));
                    if (SerializationOptions.RestoreDockPanelsText)
                    {
                        panel.Text = (string)saved.Attribute("Text");
                    }
                }
            }
        }

        internal void Track(DockPanel panel)
        {
            m_sizes[panel] = panel.Size;
            panel.Resize += (sender, e) =>
            {
                if (panel.Size == m_sizes[panel])
                {
                    return;
                }
                var sizing = new SizingEventArgs(panel, panel.Size);
                Sizing?.Invoke(this, sizing);
                if (sizing.Cancel)
                {
                    panel.Size = m_sizes[panel];
                }
                m_sizes[panel] = panel.Size;
            };
        }
    }
}
