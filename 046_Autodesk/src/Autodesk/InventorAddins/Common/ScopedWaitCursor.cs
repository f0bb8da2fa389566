using System;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Shows a wait cursor the scope of the using statement.
    /// </summary>
    public sealed class ScopedWaitCursor : IDisposable
    {
        public ScopedWaitCursor()
            : this(System.Windows.Forms.Cursors.WaitCursor)
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the cursor is captured before it
        /// is replaced.
        /// </summary>
        private System.Windows.Forms.Cursor m_savedCursor = System.Windows.Forms.Cursor.Current;

        public ScopedWaitCursor(System.Windows.Forms.Cursor newCursor)
        {
            System.Windows.Forms.Cursor.Current = newCursor;
        }

        #region IDisposable Members

        /// <summary>
        /// Restore the cursor.
        /// </summary>
        public void Dispose()
        {
            // This restores the cursor current at construction. Nested scopes must be disposed in
            // reverse order.
            System.Windows.Forms.Cursor.Current = m_savedCursor;
        }

        #endregion
    }
}
