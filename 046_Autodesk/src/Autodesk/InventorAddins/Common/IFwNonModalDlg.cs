using Inventor;

namespace Autodesk.InventorAddins.Common {
    /// <summary>
    /// Interface implemented by non modal dialogs.
    /// </summary>
    public interface IFwNonModalDlg {
        /// <summary>
        /// Callers can check IsDisposed before calling anything else on a dialog that may already
        /// be closed.
        /// </summary>
        bool IsVisible { get; }

        bool IsDisposed { get; }


        void CloseIfIsDocument(Document doc);

        void SwitchDocument(Document doc);

        void ResetFont();

        void Close();

    }
}
