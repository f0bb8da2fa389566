using System;
using System.ComponentModel;
using System.Windows.Input;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The document's named views: selecting one shows its camera in the renderer view; renames are committed by
    /// RenameCommand and undone by Update; the numeric camera editor reads and changes the renderer's camera here.
    /// </summary>
    public class ViewsViewModel : ObservableObject
    {
        private ViewItem m_selectedItem;
        private IRenderView m_renderView;

        public ViewsViewModel()
        {
            RenameCommand = new DumbCommandWithParameter(item => ((ViewItem)item).CommitName());
            ResetViewCommand = new DumbCommand(() => SelectedItem = null);
        }

        /// <summary>Raised on the renderer view's property changes ("CameraSettings" when its camera moves).</summary>
        public event PropertyChangedEventHandler RendererPropertyChanged;

        /// <summary>Raised when another document's renderer view takes the place of the one shown.</summary>
        public event EventHandler DocumentReplaced;

        public BindingList<ViewItem> ViewItems { get; } = new BindingList<ViewItem>();

        /// <summary>Set while the list is refilled or reordered, so that the list takes no addition for a new view.</summary>
        public bool Updating { get; set; }

        /// <summary>The list's own command that puts a view into rename mode; the list sets it.</summary>
        public ICommand InvokeRenameViewCommand { get; set; }

        /// <summary>Commits the new name of the view that is its parameter (an empty name is not taken).</summary>
        public ICommand RenameCommand { get; }

        /// <summary>Leaves the named views: none is selected.</summary>
        public ICommand ResetViewCommand { get; }

        public ViewItem SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if (Set(ref m_selectedItem, value))
                    ShowView(value);
            }
        }

        /// <summary>A click on the selected view shows it again (after the camera has moved away).</summary>
        public void ClickedSelected(ViewItem item)
        {
            ShowView(item);
        }

        public void CleanupContextItemsAction()
        {
            foreach (var item in ViewItems)
                item.IsContextItem = false;
        }

        /// <summary>Puts back the saved names, dropping names that were typed and not committed.</summary>
        public void Update()
        {
            Updating = true;
            foreach (var item in ViewItems)
                item.RestoreName();
            Updating = false;
        }

        /// <summary>Moves a view to the place of the target view (see ListMoves.MoveOnto) and selects it.</summary>
        public void Reorder(ViewItem item, ViewItem target)
        {
            Updating = true;
            bool moved = ListMoves.MoveOnto(ViewItems, item, target);
            Updating = false;
            if (moved)
                SelectedItem = item;
        }

        private void ShowView(ViewItem item)
        {
            if (item?.Camera != null)
                RenderView?.SetCameraSettingsDirect(item.Camera.Clone());
        }

        public IRenderView RenderView
        {
            get { return m_renderView; }
            set
            {
                if (m_renderView == value)
                    return;
                var replaced = m_renderView != null;
                if (m_renderView != null)
                    m_renderView.PropertyChanged -= OnRendererPropertyChanged;
                m_renderView = value;
                if (value != null)
                    value.PropertyChanged += OnRendererPropertyChanged;
                if (replaced)
                    DocumentReplaced?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnRendererPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RendererPropertyChanged?.Invoke(this, e);
        }

        /// <summary>A copy of the renderer's camera, which may be changed and set back.</summary>
        public CameraSettings RendererCameraSettings => RenderView?.CameraSettings.Clone() ?? new CameraSettings();

        /// <summary>The view direction typed so far, applied when the direction is left.</summary>
        public Vector3d TempCameraDir { get; set; } = new Vector3d(0, 0, -1);

        /// <summary>Set while the editor takes the renderer's camera: values pushed meanwhile are not applied.</summary>
        public bool ReceivingCameraSettings { get; set; }

        public double CameraTargetX
        {
            get { return RendererCameraSettings.Target.X; }
            set { ChangeCamera(c => c.Target = new Vector3d(value, c.Target.Y, c.Target.Z)); }
        }

        public double CameraTargetY
        {
            get { return RendererCameraSettings.Target.Y; }
            set { ChangeCamera(c => c.Target = new Vector3d(c.Target.X, value, c.Target.Z)); }
        }

        public double CameraTargetZ
        {
            get { return RendererCameraSettings.Target.Z; }
            set { ChangeCamera(c => c.Target = new Vector3d(c.Target.X, c.Target.Y, value)); }
        }

        public double CameraPositionX
        {
            get { return RendererCameraSettings.Position.X; }
            set { ChangeCamera(c => c.Position = new Vector3d(value, c.Position.Y, c.Position.Z)); }
        }

        public double CameraPositionY
        {
            get { return RendererCameraSettings.Position.Y; }
            set { ChangeCamera(c => c.Position = new Vector3d(c.Position.X, value, c.Position.Z)); }
        }

        public double CameraPositionZ
        {
            get { return RendererCameraSettings.Position.Z; }
            set { ChangeCamera(c => c.Position = new Vector3d(c.Position.X, c.Position.Y, value)); }
        }

        /// <summary>The field of view in degrees (perspective) or the window size (orthographic).</summary>
        public double CameraLensOrFov
        {
            get { return RendererCameraSettings.FieldOfView; }
            set { ChangeCamera(c => c.FieldOfView = value); }
        }

        public double CameraDirX
        {
            get { return TempCameraDir.X; }
            set { TempCameraDir = new Vector3d(value, TempCameraDir.Y, TempCameraDir.Z); }
        }

        public double CameraDirY
        {
            get { return TempCameraDir.Y; }
            set { TempCameraDir = new Vector3d(TempCameraDir.X, value, TempCameraDir.Z); }
        }

        public double CameraDirZ
        {
            get { return TempCameraDir.Z; }
            set { TempCameraDir = new Vector3d(TempCameraDir.X, TempCameraDir.Y, value); }
        }

        private void ChangeCamera(Action<CameraSettings> change)
        {
            if (ReceivingCameraSettings || RenderView == null)
                return;
            var settings = RendererCameraSettings;
            change(settings);
            RenderView.SetCameraSettingsDirect(settings);
        }
    }
}
