// Stand-in for the ribbon control library: the application menu: its content, its buttons and its documents list.
using System;
using System.ComponentModel;

namespace Autodesk.Windows
{
    public class ApplicationMenu
    {
        public MenuContent MenuContent { get; set; } = new MenuContent();

        public DocumentListType DocumentListType { get; set; }

        public DocumentGroupByItems DocumentGroupByItems { get; set; }

        public bool IsDocumentGroupByButtonVisible { get; set; }

        public bool IsDocumentViewButtonVisible { get; set; }

        public RibbonCommandItem OptionsButton { get; } = new RibbonButton();

        public RibbonCommandItem ExitButton { get; } = new RibbonButton();

        public RibbonCommandItem OpenDocumentsButton { get; } = new RibbonButton();

        public RibbonCommandItem RecentDocumentsButton { get; } = new RibbonButton();

        /// <summary>The menu's window; none here, as nothing is shown.</summary>
        // Kept as an object, so that the class names no WPF type in its fields and loads under mono.
        private object m_menuWindow;

        public System.Windows.Window MenuWindow
        {
            get { return (System.Windows.Window)m_menuWindow; }
            set { m_menuWindow = value; }
        }

        public System.Windows.Input.ICommand CommandHandler { get; set; }

        public event EventHandler<CancelEventArgs> Opening;

        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>Opens the menu: raises Opening.</summary>
        public void Open()
        {
            Opening?.Invoke(this, new CancelEventArgs());
        }

        /// <summary>Closes the menu: raises Closing.</summary>
        public void Close()
        {
            Closing?.Invoke(this, new CancelEventArgs());
        }
    }
}
