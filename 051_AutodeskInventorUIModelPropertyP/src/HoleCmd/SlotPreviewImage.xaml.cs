/*
 * Code-behind for the slot preview picture. Clicking a dimension there focuses the matching RVEC
 * slot control. Length and width each map to one control. The counter width dimension is shared by
 * three controls and goes to whichever of them is visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.PropertyPanel.HoleCmd
{
    /// <summary>
    /// Interaction logic for SlotPreviewImage.xaml
    /// </summary>
    public partial class SlotPreviewImage : UserControl
    {
        public SlotPreviewImage()
        {
            InitializeComponent();
        }

        private void SlotLength_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Slot_Length.SetTextBoxFocused();
        }

        private void SlotWidth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Slot_Width.SetTextBoxFocused();
        }

        private void SlotCounterWidth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The order is fixed: CB first, then SF, then CS. For example, if CB is collapsed and
            // SF is visible, SF gets focus even when CS is also visible.
            if (RVEC_Slot_CBWidth.Visibility == Visibility.Visible)
            {
                RVEC_Slot_CBWidth.SetTextBoxFocused();
            }
            else if (RVEC_Slot_SFWidth.Visibility == Visibility.Visible)
            {
                RVEC_Slot_SFWidth.SetTextBoxFocused();
            }
            else if (RVEC_Slot_CSWidth.Visibility == Visibility.Visible)
            {
                RVEC_Slot_CSWidth.SetTextBoxFocused();
            }
        }
    }
}
