// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the pages of a tab control.
namespace DevExpress.XtraTab
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly TabControl.TabPageCollection m_pages;

        internal XtraTabPageCollection(TabControl.TabPageCollection pages)
        {
            m_pages = pages;
        }

        public int Count => m_pages.Count;

        /// <summary>
        /// A page that is a plain TabPage makes this cast throw, while enumeration skips such a
        /// page.
        /// </summary>
        public XtraTabPage this[int index] => (XtraTabPage)m_pages[index];

        public void Add(XtraTabPage page) => m_pages.Add(page);

        public void AddRange(XtraTabPage[] pages) => m_pages.AddRange(pages);

        public void Insert(int index, XtraTabPage page) => m_pages.Insert(index, page);

        public void Remove(XtraTabPage page) => m_pages.Remove(page);

        public void Clear() => m_pages.Clear();

        public bool Contains(XtraTabPage page) => m_pages.Contains(page);

        public int IndexOf(XtraTabPage page) => m_pages.IndexOf(page);

        public IEnumerator<XtraTabPage> GetEnumerator() => m_pages.OfType<XtraTabPage>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
