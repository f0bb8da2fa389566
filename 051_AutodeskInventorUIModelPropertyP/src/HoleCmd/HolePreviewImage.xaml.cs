/*
 * Code-behind for the hole preview picture, where clicking a dimension puts the keyboard focus in
 * the RVEC value control tied to that dimension. Each mouse handler forwards to SetTextBoxFocused
 * on one named control. These controls exist only after InitializeComponent has run in the
 * constructor. A visibility handler copies a control's current visibility back onto the UIMItem
 * bound as its data context, so the item follows what is on screen.
 */
using Autodesk.UIModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Autodesk.Inventor.UIModel.PropertyPanel.HoleCmd
{
    public partial class HolePreviewImage : UserControl
    {
        public HolePreviewImage()
        {
            // This creates the named RVEC controls; until it runs, the fields used by the handlers
            // are null.
            InitializeComponent();
        }

        private void CounterSink_Angle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each handler below follows this pattern: one clicked dimension gives focus to one
            // fixed control.
            RVEC_Hole_CT_Angle.SetTextBoxFocused();
        }

        private void CounterSink_Diameter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_CS_Diameter.SetTextBoxFocused();
        }

        private void Drill_Angle_Dim_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_DR_Angle.SetTextBoxFocused();
        }

        private void CounterBore_Diameter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_CB_Diameter.SetTextBoxFocused();
        }

        private void Spotface_Diameter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_SF_Diamater.SetTextBoxFocused();
        }

        private void Spotface_Head_Depth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_SF_Height.SetTextBoxFocused();
        }

        private void Hole_Depth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_Depth.SetTextBoxFocused();
        }

        private void Counterbore_Head_Depth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_CB_Height.SetTextBoxFocused();
        }

        private void ThreadDepth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_Thread_Depth.SetTextBoxFocused();
        }

        private void Simple_Hole_Diam_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RVEC_Hole_Diameter.SetTextBoxFocused();
        }

        /// <summary>
        /// Visibility changes here flow from the control into the bound item, not the other way
        /// round.
        /// </summary>
        void RVECControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var rvecctrl = sender as UIMRvecControl;
            // Senders that are not a UIMRvecControl are ignored, so the handler can be attached to
            // other elements without effect.
            if (rvecctrl == null)
            {
                return;
            }

            // If the data context is null or not a UIMItem, nothing is updated.
            var uimItem = rvecctrl.DataContext as UIMItem;
            if (uimItem != null)
            {
                uimItem.Visibility = rvecctrl.Visibility;
            }
        }
    }
}
