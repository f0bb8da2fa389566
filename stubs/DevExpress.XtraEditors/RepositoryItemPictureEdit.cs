// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a picture editor's settings.
namespace DevExpress.XtraEditors.Repository
{
    using System;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode m_sizeMode;

        public PictureSizeMode SizeMode
        {
            get => m_sizeMode;
            set { m_sizeMode = value; SizeModeChanged?.Invoke(this, EventArgs.Empty); }
        }

        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public bool ShowMenu { get; set; } = true;
        public DefaultBoolean AllowZoom { get; set; }
        public bool AllowFocused { get; set; } = true;

        /// <summary>The text shown where there is no picture.</summary>
        public string NullText { get; set; } = "";

        internal event EventHandler SizeModeChanged;
    }
}
