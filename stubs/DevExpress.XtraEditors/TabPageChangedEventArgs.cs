// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the page selected before and the one selected now.
namespace DevExpress.XtraTab
{
    using System;

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
}
