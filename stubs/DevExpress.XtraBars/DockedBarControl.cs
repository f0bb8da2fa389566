// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the control that shows a docked bar, here the bar's WinForms tool strip; to accessibility
// clients a tool bar whose children are its shown items' buttons (described by their hints).
namespace DevExpress.XtraBars.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class DockedBarControl : ToolStrip
    {
        private readonly List<BarItemLink> m_links;

        public DockedBarControl(Bar bar)
        {
            Bar = bar;
            m_links = bar.LinksPersistInfo.Select(link => new BarItemLink(link.Item, link.BeginGroup)).ToList();
        }

        public Bar Bar { get; }

        /// <summary>The links of the items shown on the bar.</summary>
        public IEnumerable<BarItemLink> VisibleLinks => m_links.Where(link => link.Item.Button != null && link.Item.Button.Available).ToList();

        protected override AccessibleObject CreateAccessibilityInstance() => new BarAccessible(this);

        private class BarAccessible : ControlAccessibleObject
        {
            private readonly DockedBarControl m_bar;

            public BarAccessible(DockedBarControl bar)
                : base(bar)
            {
                m_bar = bar;
            }

            public override AccessibleRole Role => AccessibleRole.ToolBar;

            public override int GetChildCount() => m_bar.VisibleLinks.Count();

            public override AccessibleObject GetChild(int index) => new LinkAccessible(m_bar.VisibleLinks.ElementAt(index));
        }

        private class LinkAccessible : AccessibleObject
        {
            private readonly BarItemLink m_link;

            public LinkAccessible(BarItemLink link)
            {
                m_link = link;
            }

            public override AccessibleRole Role => AccessibleRole.PushButton;
            public override string Description => m_link.Item.Hint;
        }
    }
}
