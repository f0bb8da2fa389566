using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.iLogic.CommonUI.Utility
{
    /// <summary>
    /// Workaround for the 'AutoScaleMode' bug.
    /// This will revert the forms font to the default font prior to changing
    /// the UI layout of the threads current culture so that nothing happens
    /// to the forms controls.
    /// </summary>
    public class WorkaroundAutoScaleFontBug : IDisposable
    {
        /// <summary>
        /// Holds the form so Dispose can restore its font later; one instance covers a single
        /// swap-and-restore.
        /// </summary>
        private Form _form;
        private Font _origFont;

        /// <summary>
        /// Replaces the forms font with the default font.
        /// </summary>
        public WorkaroundAutoScaleFontBug(Form form)
        {
            _form = form;

            // Store original font.
            _origFont = _form.Font;

            // Use default font
            _form.Font = new Form().Font;
        }

        /// <summary>
        /// Dispose must run after the culture change, or the form keeps the default font.
        /// </summary>
        public void Dispose()
        {
            // Do not update layout when new culture is applied.
            _form.SuspendLayout();

            // Restore original font.
            _form.Font = _origFont;

            // Allow rendering
            _form.ResumeLayout();
        }
    }
}
