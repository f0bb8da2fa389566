// Stand-in for the host's task dialog library (Autodesk.Windows): a shown task dialog, as its callback may change it: press a button, change the content text.
namespace Autodesk.Windows
{
    using System;

    public class ActiveTaskDialog
    {
        private readonly Action<int> m_click;
        private readonly Action<string> m_updateContent;

        internal ActiveTaskDialog(Action<int> click, Action<string> updateContent)
        {
            m_click = click;
            m_updateContent = updateContent;
        }

        public void ClickButton(int buttonId) => m_click(buttonId);

        public void UpdateContentText(string contentText) => m_updateContent(contentText);
    }
}
