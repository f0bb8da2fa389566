// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the page that an event is about.
namespace DevExpress.XtraTab
{
    using System;

    public class TabPageEventArgs : EventArgs
    {
        public TabPageEventArgs(XtraTabPage page)
        {
            Page = page;
        }

        public XtraTabPage Page { get; }
    }
}
