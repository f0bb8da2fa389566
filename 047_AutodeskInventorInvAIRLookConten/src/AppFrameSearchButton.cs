using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.Internal.Windows;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Lives inside the search popup. A click closes that popup and then runs whatever item is
    /// bound as the DataContext.
    /// </summary>
    class AppFrameSearchButton: System.Windows.Controls.Button
    {
        protected override void OnClick()
        {
            // Base class implementation
            //
            base.OnClick();

            // Close the popup window which is the owner of the button
            //
            System.Windows.DependencyObject obj = this; 
            // Climb to the visual root first. The root of a popup's content has the Popup as its
            // logical parent, not its visual parent, so the logical lookup below finds it.
            while (System.Windows.Media.VisualTreeHelper.GetParent(obj) != null) 
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj); 
            
            System.Windows.Controls.Primitives.Popup popup = System.Windows.LogicalTreeHelper.GetParent(obj) as System.Windows.Controls.Primitives.Popup;
            if (popup != null)
                popup.IsOpen = false;

            Autodesk.Internal.Windows.SearchResult result = DataContext as Autodesk.Internal.Windows.SearchResult;
            // A DataContext that is not a SearchResult goes to the general command handler, not
            // the application menu one.
            if (result == null)
            {
                //Execute the command
                // The issue with this is LKUP uses FlowRibbon Command interface and executing it through ApplicationMenu code path results in CommandHandler.Execute() throwing a cast exception.
                //
                Autodesk.Windows.ComponentManager.CommandHandler.Execute(DataContext);
            }
            else
                Autodesk.Windows.ComponentManager.ApplicationMenu.CommandHandler.Execute(result);                    
        }
    }
}
