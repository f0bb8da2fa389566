// The ribbon items' tooltips from the host: a built-in command's tooltip is asked for when first shown.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class ToolTipHelpHandler
    {
        /// <summary>Whether a progressive tooltip is open now.</summary>
        public static bool IsProgressiveToolTipOpened { get; set; }

        /// <summary>Has the host give the built-in command's tooltip.</summary>
        public void UpdateBuiltInTooltip(RibbonItem item)
        {
            APISupport.Instance.UpdateRibbonToolTipForCustomizeItem(item);
        }
    }
}
