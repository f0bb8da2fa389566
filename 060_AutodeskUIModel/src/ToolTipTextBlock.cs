using System.Windows.Controls;

namespace Autodesk.UIModel
{
    /// <summary>    
    /// A subclass of the TextBlock control that is aware when its contained  
    /// text is trimmed so that the optional ToolTip is only visible when it  
    /// should be. 
    /// 
    /// Modified from https://msdn.microsoft.com/en-us/library/ms753343.aspx  
    /// to more closely fit the UIM style.
    /// </summary>  
    public class ToolTipTextBlock : TextBlock
    {
        /// <summary>
        /// Returning handled when the text fits suppresses the tooltip, so it only opens for text
        /// that is cut off.
        /// </summary>
        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            e.Handled = !IsTextTrimmed();
        }

        private bool IsTextTrimmed()
        {
            // Re-measuring with unlimited width gives the untrimmed width; if it exceeds the
            // previous desired width, the shown text was trimmed.
            var before = DesiredSize.Width;
            Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            return DesiredSize.Width > before;
        }
    }
}
