// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the bars of a form or control: each bar becomes a WinForms tool strip docked in the manager's form when the form's handle is made, with a button for each of its items.
namespace DevExpress.XtraBars
{
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.Utils;

    public class BarManager : Component, System.ComponentModel.ISupportInitialize
    {
        private Control m_form;

        public BarManager()
        {
        }

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public BarAndDockingController Controller { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;

        /// <summary>The image list that items take their ImageIndex from.</summary>
        public object Images { get; set; }

        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; } = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();

        /// <summary>The link whose editor the user is in (null: none).</summary>
        public BarItemLink ActiveEditItemLink { get; internal set; }

        /// <summary>An item is pressed (before its click handlers run).</summary>
        public event ItemClickEventHandler ItemPress;

        private readonly List<PopupMenu> m_shownMenus = new List<PopupMenu>();

        public void CloseMenus()
        {
            m_shownMenus.ForEach(m => m.HidePopup());
            m_shownMenus.Clear();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void RaiseItemPress(BarItem item) => ItemPress?.Invoke(this, new ItemClickEventArgs(item));

        internal void MenuShown(PopupMenu menu) => m_shownMenus.Add(menu);

        public Control Form
        {
            get => m_form;
            set
            {
                m_form = value;
                if (value.IsHandleCreated)
                {
                    CreateBars();
                }
                else
                {
                    value.HandleCreated += (sender, e) => CreateBars();
                }
            }
        }

        private void CreateBars()
        {
            // A strip docked later goes above those docked before it: the first row is docked last.
            foreach (Bar bar in Bars.OrderByDescending(b => b.DockRow))
            {
                if (bar.Strip == null)
                {
                    bar.Strip = new Controls.DockedBarControl(bar) { Dock = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Text = bar.BarName };
                    foreach (LinkPersistInfo link in bar.LinksPersistInfo)
                    {
                        link.Item.Manager = this;
                        ToolStripItem button = link.Item.CreateToolStripItem();
                        if (link.BeginGroup)
                        {
                            bar.Strip.Items.Add(new ToolStripSeparator());
                        }
                        bar.Strip.Items.Add(button);
                    }
                    m_form.Controls.Add(bar.Strip);
                }
            }
        }
    }
}
