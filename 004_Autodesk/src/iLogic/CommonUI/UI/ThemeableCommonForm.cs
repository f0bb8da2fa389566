using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// Form that applies the current theme and shows a cover until it is shown.
	/// </summary>
	[CLSCompliant(false)]
    public class ThemeableCommonForm : CommonForm
    {
        private readonly FormCover _formCover;

        /// <summary>
        /// Adds the appearance and cover functionality in constructors.
        /// Make sure the form is skinned before child control appears. Or else it would cause cover show before skin, and is later covered by our child control
        /// </summary>
        public ThemeableCommonForm()
        {
            // The theme must be applied before the cover is created, so the cover sits on the
            // skinned form rather than under later child controls.
            WinFormsTheme.ApplyTheme(this, true);

            _formCover = new FormCover(this);
            _formCover.Apply();
        }
        /// <summary>
        /// Returns the cover overlay of this form.
        /// </summary>
        public FormCover FormCover => _formCover;
        /// <summary>
        /// Resizes the cover overlay.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The null check covers resizes raised before _formCover is assigned, for example
            // while ApplyTheme runs in the constructor.
            _formCover?.OnResizeForm();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The cover is removed on the first Shown. RemoveCover can also be called earlier.
            RemoveCover();
        }

        /// <summary>
        /// Removes the cover overlay from this form.
        /// </summary>
        public void RemoveCover()
        {
            _formCover?.Remove();
        }
    }
}
