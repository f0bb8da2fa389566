/*
 * Keeps the modeless dialogs that are currently registered, by string id, and forwards document
 * switches and closes, font, theme and enable changes to each of them. The constructor subscribes
 * to the static RuleBrowserUpdate event and the finalizer unsubscribes. On each update, the dialog
 * registered as "TreeEdit" refreshes its tree if it is visible.
 */
using System;
using System.Collections.Generic;
using Inventor;

namespace iLogic
{

    internal class NonModalDlgManager
    {
        private Dictionary<string, INonModalDlg> m_nonModalDialogs = new Dictionary<string, INonModalDlg>();
        public NonModalDlgManager()
        {
            IlogicBrowserNodeOperations.RuleBrowserUpdate += IlogicBrowserNodeOperations_RuleBrowserUpdate;
        }
        
        ~NonModalDlgManager()
        {
            IlogicBrowserNodeOperations.RuleBrowserUpdate -= IlogicBrowserNodeOperations_RuleBrowserUpdate;
        }

        internal void Register(string dialogId, INonModalDlg dialog)
        {
            // The indexer adds or overwrites, so a repeated id replaces the earlier dialog without
            // closing it.
            m_nonModalDialogs[dialogId] = dialog;
        }

        internal void Unregister(string dialogId)
        {
            m_nonModalDialogs.Remove(dialogId);
        }

        internal bool DialogIsUp(string dialogId)
        {
            INonModalDlg dialog;
            // An id that is registered but whose dialog is hidden counts as not up, the same as an
            // unknown id.
            if (m_nonModalDialogs.TryGetValue(dialogId, out dialog))
                return dialog.IsVisible;
            return false;
        }

        internal INonModalDlg GetDialog(string dialogId) 
        {
            INonModalDlg dialog;
            if (m_nonModalDialogs.TryGetValue(dialogId, out dialog))
                return dialog;
            return null;
        }

        public void CloseDocument(Document doc)
        {
            foreach (KeyValuePair<string, INonModalDlg> dialog in m_nonModalDialogs)
                dialog.Value.CloseIfIsDocument(doc);
        }

        public void SwitchDocument(Document doc)
        {
            foreach (KeyValuePair<string, INonModalDlg> dialog in m_nonModalDialogs)
                dialog.Value.SwitchDocument(doc);
        }

        public void ResetFont()
        {
            foreach (KeyValuePair<string, INonModalDlg> dialog in m_nonModalDialogs)
                dialog.Value.ResetFont();
        }

        public void ResetTheme()
        {
            foreach (INonModalDlg dialog in m_nonModalDialogs.Values)
            {
                dialog.ResetTheme();
            }
        }

        public void CloseAll()
        {
            foreach(string dialogId in m_nonModalDialogs.Keys)
                m_nonModalDialogs[dialogId].Close();
            // The dictionary is cleared after the loop rather than inside it, because changing a
            // dictionary during enumeration throws.
            m_nonModalDialogs.Clear();
        }


        public void EnableAll(bool enabled)
        {
            foreach (INonModalDlg dialog in m_nonModalDialogs.Values)
                dialog.Enabled = enabled;
        }

        private void IlogicBrowserNodeOperations_RuleBrowserUpdate(object? sender, EventArgs e)
        {
            if (DialogIsUp("TreeEdit"))
            {
                // The dialog registered under "TreeEdit" must be an IlogicBrowserTreeEditDialog,
                // or this cast throws.
                IlogicBrowserTreeEditDialog treeEditDialog = (IlogicBrowserTreeEditDialog)GetDialog("TreeEdit");
                treeEditDialog.RefreshTree(false);
            }
        }
    }
}
