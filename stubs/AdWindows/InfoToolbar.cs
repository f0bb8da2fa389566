// Stand-in for the ribbon control library: the InfoCenter toolbar (a WPF control that draws nothing) and its items.
using System;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Internal.InfoCenter
{
    public class InfoToolbar : System.Windows.Controls.Control
    {
        public ToolBarSource Source { get; } = new ToolBarSource();

        public RibbonItemCollection Items => Source.Items;

        public bool IsExchangeButtonVisible { get; set; }

        public bool KeepFocus { get; set; }

        public RibbonItem WebServicesLoginButton { get; set; }

        public event EventHandler<InfoToolbarItemEventArgs> InfoToolbarControlClicked;

        /// <summary>A click on one of the toolbar's controls (the search box with its text).</summary>
        public void OnControlClicked(InfoToolbarControls control, string queryText)
        {
            InfoToolbarControlClicked?.Invoke(this, new InfoToolbarItemEventArgs(control, queryText));
        }
    }
}
