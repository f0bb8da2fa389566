using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using Selmevex.Core.Framework.Utility;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for NumericCameraEditor.xaml
    /// </summary>
    public partial class NumericCameraEditor : Window
    {
        public ViewsViewModel ViewModel
        {
            get { return (ViewsViewModel)DataContext; }
            // The earlier view model is unsubscribed first; the value must not be null.
            set
            {
                if (ViewModel != null)
                {
                    ViewModel.RendererPropertyChanged -= OnRenderPropertyChanged;
                    ViewModel.DocumentReplaced -= OnViewModelDocumentReplaced;
                }
                DataContext = value;
                ViewModel.RendererPropertyChanged += OnRenderPropertyChanged;
                ViewModel.DocumentReplaced += OnViewModelDocumentReplaced;
                UpdateNumericControls();
            }
        }

        public NumericCameraEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pushes the target, position and lens text into the view model, refreshes the direction
        /// boxes from the cached direction, and relabels the lens field for the projection mode.
        /// The cached direction has to be set before the direction boxes refresh.
        /// </summary>
        void UpdateNumericControls()
        {
            CameraTargetZ?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
			CameraTargetY?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
			CameraTargetX?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

            //Reassure the cached camera dir in the viewmodel.It deals only with internal settings, not referencing the rendering side.
            ViewModel.TempCameraDir = ViewModel.RendererCameraSettings.ViewDirection;

			CameraDirZ?.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
            CameraDirY?.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
			CameraDirX?.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();

			PositionZ?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
			PositionY?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
			PositionX?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
			LensOrFOV?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

            LensOrFOVDescription.Text = ViewModel.RendererCameraSettings.Projection == EViewProjectionMode.Perspective ? "°" : "m";
            LensOrFOVLabel.Text = ViewModel.RendererCameraSettings.Projection == EViewProjectionMode.Perspective ? "Field Of View" : "Window Size";
        }

        void OnNumericCameraEditorTextChanged(object sender, RoutedEventArgs e)
        {
            // Direction changes are applied to the renderer only once focus has left the direction
            // boxes, so partly typed values are not sent.
            bool hitTargetBox = sender == CameraDirZ || sender == CameraDirY || sender == CameraDirX;
            IInputElement focused = FocusManager.GetFocusedElement(this);
            bool focusTargetBox = focused == CameraDirZ || 
                                  focused == CameraDirY || 
                                  focused == CameraDirX;

            if (hitTargetBox)
            {
				CameraDirZ?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
				CameraDirY?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
				CameraDirX?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }

            //Return early to let updateSource update the shared data model before regenerating camera settings.
            if (hitTargetBox && !focusTargetBox)
            {
                //The displayed camera settings won't exactly match the ones that were put into the renderer. Rendering back(set into the viewmodel)looks cleaner.
                //Create a copy not referencing the external _cameraSettings model. Best practice to use Immutable data.
                var tempSettings = ViewModel.RendererCameraSettings;
                //Insert the cached direction into the temp model.
                tempSettings.ViewDirection = ViewModel.TempCameraDir;
                // This feeds the renderer's settings back into the boxes, because changing the
                // direction also moves the target.
                ViewModel.RenderView.SetCameraSettingsDirect(tempSettings);
                //Always sent this back to model as direction affects target
                UpdateNumericControls();
            }
        }

        void OnRenderPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "CameraSettings")
            {
                // Flags that these updates come from the renderer while the boxes are refreshed.
                ViewModel.ReceivingCameraSettings = true;
                UpdateNumericControls();
                ViewModel.ReceivingCameraSettings = false;
            }
        }


        /// <summary>
        /// The editor closes when the document is replaced.
        /// </summary>
        void OnViewModelDocumentReplaced(object sender, System.EventArgs e)
        {
            Close();
        }

    }
}
