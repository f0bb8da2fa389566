/*
 * Code-behind for a process-plan editor that shows ProcessStep items in a tree view named stepView
 * and passes button actions straight to a ProcessPlanningViewModel. The view model is held as the
 * DataContext and is also handed to animationSequenceControl, so both controls work on one model.
 * Key handling stops Up and Down from moving past the first and last step and lets the view model
 * veto Down moves. A mouse handler toggles a step's camera flag when the camera checkbox area is
 * clicked.
 */
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for ProcessPlanningControl.xaml
    /// </summary>
    public partial class ProcessPlanningControl : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ProcessPlanningControl()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent because stepView only exists once the XAML has
            // been loaded.
            stepView.PreviewKeyDown += StepView_PreviewKeyDown;
        }

        private void StepView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This is a direct cast, so a selected item that is not a ProcessStep throws instead
            // of giving null.
            var selectedItem = (ProcessStep) stepView.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }

            if ((selectedItem.Index == 0) && (e.Key == Key.Up))
            {
                e.Handled = true;
                return;
            }

            // For example, with 5 plan items, Down on the step with Index 4 is swallowed, so the
            // selection stays where it is.
            if ((selectedItem.Index == this.ViewModel.ProcessPlanItemsCount - 1) && (e.Key == Key.Down))
            {
                e.Handled = true;
                return;
            }

            // Setting Handled keeps the tree view from moving the selection down.
            if ((e.Key == Key.Down) && !this.ViewModel.IsOkToMoveSelectionWithDownArrow())
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The associated model.
        /// </summary>
        public ProcessPlanningViewModel ViewModel
        {
            // The getter casts DataContext, so it throws if DataContext has been set to something
            // other than a ProcessPlanningViewModel.
            set
            {
                this.DataContext = value;
                animationSequenceControl.ViewModel = value;
            }
            get
            {
                return (ProcessPlanningViewModel)this.DataContext;
            }
        }

        private void Button_Add(object sender, RoutedEventArgs e)
        {
            this.ViewModel.AssignToSelectedStepAdditive();
        }

        private void Button_Subtract(object sender, RoutedEventArgs e)
        {
            this.ViewModel.AssignToSelectedStepSubtractive();
        }

        private void Button_Assign(object sender, RoutedEventArgs e)
        {
            this.ViewModel.AssignCurrentPartVisibilityToSelectedStep();
        }

        private void stepView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selecting something that is not a ProcessStep sets SelectedProcessStep to null.
            this.ViewModel.SelectedProcessStep = e.NewValue as ProcessStep;
        }

        // Added to deal with the case where the current process step can be selected by calls in the animation sequence control. This
        // allows the tree view to scroll the item into view.
        private void TREEVIEWITEM_SELECTED(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)e.OriginalSource).BringIntoView();
        }

        private void Button_DisableEnableEditing(object sender, RoutedEventArgs e)
        {
            this.ViewModel.ToggleEditing();
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Moves keyboard focus to tbName after every combo box selection change.
            tbName.Focus();
        }

        /// <summary>
        /// Only a hit whose topmost element is a Grid is handled; its first CameraCheckbox child is
        /// located and the click is tested against a 21 by 16 box from that checkbox's top-left
        /// corner. A click at (10, 8) relative to the checkbox falls inside the box; one at (25, 8)
        /// does not.
        /// </summary>
        private void TreeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point mp = e.GetPosition(this);
            var item = InputHitTest(mp) as Grid;
            if (item != null)
            {
                var camCheckbox = item.Children.Cast<UIElement>().FirstOrDefault(o => o is CameraCheckbox) as CameraCheckbox;
                if (camCheckbox != null)
                {
                    Point cp = e.GetPosition(camCheckbox);

                    if (cp.X >= 0
                        && cp.X < 21
                        && cp.Y >= 0
                        && cp.Y < 16)
                    {
                        var step = camCheckbox.DataContext as ProcessStep;
                        // The toggle applies only to the selected step with at least one child,
                        // and marking the event handled stops it from reaching the tree view.
                        if (step != null && step.IsSelected && step.Children.Count > 0)
                        {
                            step.UseThisCamera = !step.UseThisCamera;
                            e.Handled = true;
                        }
                    }
                }
            }
        }
    }
}
