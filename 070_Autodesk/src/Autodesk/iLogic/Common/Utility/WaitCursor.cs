using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Shows the wait cursor until disposed, then the cursor that was shown before.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor m_previous = Cursor.Current;

        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_previous;
        }
    }
}
