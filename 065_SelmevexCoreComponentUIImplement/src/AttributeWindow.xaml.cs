/*
 * Shows one attribute view model at a time in a modal window that acts as an
 * IAttributeControlHost. Setting the view model, directly or through AddViewModel, passes it to
 * the embedded attribute control, makes it the window's data context and gives it a close command.
 * GetUserInput then shows the window as a dialog and blocks until it closes. Escape, the close
 * command or the host interface's Close ends the dialog.
 */
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for AttributeWindow.xaml
    /// </summary>
    public partial class AttributeWindow : Window, IAttributeControlHost
    {
        public AttributeWindow()
        {
            this.InitializeComponent();

            // Escape closes the window when the key event reaches the window without having been
            // handled by a child element.
            this.KeyDown += AttributeWindow_KeyDown;
        }

        void AttributeWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        public event EventHandler<EventArgs> ActiveAttributeViewChanged;

        private void OnActiveAttributeViewChanged()
        {
            if(ActiveAttributeViewChanged != null)
            {
                ActiveAttributeViewChanged(this, EventArgs.Empty);
            }
        }

        public bool SupportsClearAction => true;

        public AttributeViewModel ActiveAttributeViewModel
        {
            get
            {
                return attributeControlWpf.ViewModel;
            }

            set
            {
                // The control, the data context and the close command all refer to the same view
                // model, so the window's bindings and the attribute control stay on one object.
                attributeControlWpf.ViewModel = value;

                this.DataContext = value;

                // The value is used without a null check, so assigning null throws here after the
                // control and data context have already been updated.
                value.CloseCommand = new DumbCommand(Close);
            }
        }

        public IEnumerable<AttributeViewModel> GetViewModels()
        {
            // Always a one-element array holding the control's current view model, so here all
            // view models and visible view models are the same sequence.
            return new[] { ActiveAttributeViewModel };
        }

        public IEnumerable<AttributeViewModel> GetVisibleViewModels()
        {
            return GetViewModels();
        }

        public void AddViewModel(AttributeViewModel viewModel)
        {
            // only one at a time in a window
            this.ActiveAttributeViewModel = viewModel;
        }

        public void GetUserInput()
        {
            // ShowDialog blocks the caller until Close runs from Escape, the view model's close
            // command or IAttributeControlHost.Close.
            this.ShowDialog();
        }

        public void HideShowView(Guid objectTypeId, bool show)
        {
        }

        public void BindApplyButton(ICommand command)
        {
        }

        System.Windows.Threading.Dispatcher IAttributeControlHost.Dispatcher => Dispatcher;

        void IAttributeControlHost.Close()
        {
            Close();
        }
    }
}
