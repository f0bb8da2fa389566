/*
 * Connects popup dialogs to a message channel. The factory builds one term around the output
 * channel, stores it in InvPopUtil.Term and returns the term's input side. Handler methods marked
 * with the attribute each open a new modal dialog owned by the main frame window. The public
 * methods let open dialogs send requests back over the same channel.
 */
using System.Windows;
using Autodesk.Inventor.IPC;
using Autodesk.UIModel;

namespace Autodesk.Inventor.InvPopupTol
{
    internal class InvPopupCommTerm : CommTermEx
    {
        public InvPopupCommTerm(IMessageChannel outputTransfer)
            : base(outputTransfer)
        {
            // Registers this instance so its attributed handlers can be reached.
            Register();
        }

        [MessageHandlerEx]
        void CreateTolDialog(string hyperlink)
        {
            // A new dialog is built on every call, so state such as a dialog's video flag starts
            // fresh each time.
            PopupTol tolDialog = new PopupTol();
            SetParentWindow(tolDialog);         
            tolDialog.ShowDialog();
        }

        [MessageHandlerEx]
        void CreateUpchainDialog(string hyperlink)
        {
            PopupUpchain upchainDialog = new PopupUpchain();
            SetParentWindow(upchainDialog);
            upchainDialog.ShowDialog();
        }

        [MessageHandlerEx]
        void CreateDataExchangeDialog()
        {
            PopupDataExchange dataExchangeDialog = new PopupDataExchange();
            SetParentWindow(dataExchangeDialog);
            dataExchangeDialog.ShowDialog();
        }

        /// <summary>
        /// The WPF dialog gets a native owner window, so it stays above the main frame instead of
        /// floating free; callers set this before ShowDialog.
        /// </summary>
        static void SetParentWindow(Window dialog)
        {
            var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(dialog);
            windowInteropHelper.Owner = Autodesk.UIModel.ModuleInterface.HWND_MainFrame;
        }

        public bool OpenTolVideoDialog()
        {
            // Sends a request to the host and reads its reply as a boolean.
            return _SendMessage("OpenTolVideoDialog").ReadBoolean();
        }

        public void ShowHelp(string helpId)
        {
            _SendMessage("ShowHelp", helpId);
        }

        internal bool OpenUpchainVideoDialog()
        {
            return _SendMessage("OpenUpchainVideoDialog").ReadBoolean();
        }
    }


    internal class InvPopupCommTermFactory : CommTermFactory
    {
        public InvPopupCommTermFactory()
            :        base ("PopupTol")
        {
            //
            // Register the Factory
            //
            Register();
        }

        public override IMessageChannel Create(IMessageChannel outputTransfer)
        {
            // Lazy singleton: a later Create reuses the first term and ignores the new
            // outputTransfer.
            if (InvPopUtil.Term == null)
            {
                InvPopUtil.Term = new InvPopupCommTerm(outputTransfer);
            }
            return InvPopUtil.Term.InputMessageTransfer;
        }
    }

}
