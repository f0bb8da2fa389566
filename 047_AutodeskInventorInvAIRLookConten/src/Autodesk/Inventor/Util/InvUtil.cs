/*
 * Builds and adjusts the application's help drop-down. InitializeHelp copies the InfoCenter menu
 * resources into the help button's item list, skipping items not meant for the current edition.
 * SetVaultHelp later shows or hides the "VaultHelp" entry in that same list. The two product
 * getters read through ContentUtil.RibbonMessageHandler, so it must be set before they run, and
 * also before InitializeHelp, which uses it for the About item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Drawing.Imaging;

using Autodesk.Windows;
using Autodesk.Internal.Windows;
using Autodesk.Inventor.InvAIRLookResources;

namespace Autodesk.Inventor.Util
{
    public static class InvUtil
    {
        internal static void InitializeHelp()
        {
            ComponentManager.HelpButton.Id = "AppMenuHelpTopicsCmd";

            // The cast assumes the help button is a RibbonListButton; any other type throws
            // InvalidCastException.
            RibbonItemCollection inventorHelpItems = ((RibbonListButton)ComponentManager.HelpButton).Items;

            foreach (RibbonItem item in (RibbonItemCollection)InvAIRLookContent.Module.InfoCenterResources["InfoCenterDropdownMenu"])
            {
                // An item outside the current edition has its edition data removed and is never
                // added to the menu.
                if (!InvAIRLookResources.InvEditions.ShouldAppearInCurEdition(item))
                {
                    InvEditions.RemoveInvEditionData(item);
                    continue;
                }

                // Only InvFlowRibbonMenuItem and RibbonSeparator items are added; items of any
                // other type are dropped.
                if (item is InvFlowRibbonMenuItem)
                {
                    InvFlowRibbonMenuItem flowRibbonMenuItem = item as InvFlowRibbonMenuItem;
                    InvFlowRibbonUtil.InitializeImage(flowRibbonMenuItem);

                    if (flowRibbonMenuItem.Id == "AppAboutInventorCmd")
                    {
                        // The About item's label becomes the "About" resource string, a space,
                        // then the product name. When the name is null, the label stays as it was.
                        string prodName = InvUtil.GetProductNameWithEdition();
                        if (prodName != null)
                        {
                            flowRibbonMenuItem.Text = InvRibbonUIResources.ResourceModules.StringResources["About"].ToString() + " " + prodName;
                        }
                    }

                    // make the tooltip appear
                    if (null == flowRibbonMenuItem.ToolTip)
                    {
                        flowRibbonMenuItem.ToolTip = "";
                    }

                    // make the tooltip appear for other items in the flyouts as well
                    foreach (RibbonItem subItem in (RibbonItemCollection)flowRibbonMenuItem.Items)
                    {
                        if (null == subItem.ToolTip)
                        {
                            subItem.ToolTip = "";
                        }
                    }

                    inventorHelpItems.Add((RibbonItem)flowRibbonMenuItem);
                }
                else if (item is RibbonSeparator)
                {
                    inventorHelpItems.Add((RibbonItem)item);
                }
            }
        }

        public static void SetVaultHelp(bool available)
        {
            // The loop does not stop at the first match, so every item with Id "VaultHelp" gets
            // the same visibility.
            foreach (RibbonItem helpItem in (RibbonItemCollection)((RibbonListButton)ComponentManager.HelpButton).Items)
            {
                RibbonItem item = helpItem as RibbonItem;
                if (item != null)
                {
                    if (item.Id == "VaultHelp")
                    {
                        item.IsVisible = available;
                    }
                }
            }
        }

        //
        // Method: GetProductNameWithEdition
        // Purpose: Gets the Product Name with Edition
        //
        public static string GetProductNameWithEdition()
        {
            string productNameWithEdition = null;
            // Returns whatever the handler puts in the out parameter, which may be null.
            InvAIRLookContent.ContentUtil.RibbonMessageHandler.GetProductNameWithEdition(out productNameWithEdition);
            return productNameWithEdition;
        }

        //
        // Method: GetProductReleaseYear
        // Purpose: Gets the product release year.
        //
        public static string GetProductReleaseYear()
        {
            string productReleaseYear = null;
            InvAIRLookContent.ContentUtil.RibbonMessageHandler.GetProductReleaseYear(out productReleaseYear);
            return productReleaseYear;
        }
    }
}
