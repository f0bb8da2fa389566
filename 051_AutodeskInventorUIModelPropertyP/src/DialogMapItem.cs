using System;
using System.Windows;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>
    /// One dialog of the host: its handle, its panel and the command's resources (the item metas and texts of the
    /// panel's dictionary, and what the host adds). The panel's notifications go to the host through the panel's
    /// notifier chain (InvControlEventNotifiers), with the dialog's handle.
    /// </summary>
    internal class DialogMapItem : IDisposable
    {
        public DialogMapItem(ulong hDialog, UIMCmdPanel panel, string dialogName, string title)
        {
            Handle = hDialog;
            Panel = panel;
            Name = dialogName;
            Title = title;
            CmdRes = new ResourceDictionary();
            if (panel.GetValue(Utility.CmdResKey) is ResourceDictionary panelResources)
            {
                CmdRes.MergedDictionaries.Add(panelResources);
            }
            panel.NotifyEvent += _OnNotifyEvent;
        }

        public ulong Handle { get; private set; }

        public UIMCmdPanel Panel { get; private set; }

        public string Name { get; private set; }

        public string Title { get; private set; }

        /// <summary>The command's resources: item metas by item id, texts by key.</summary>
        public ResourceDictionary CmdRes { get; private set; }

        /// <summary>The texts that the host names by id are in the command's resources.</summary>
        public ResourceDictionary StringRes
        {
            get { return CmdRes; }
        }

        private void _OnNotifyEvent(object sender, UIMNotifyEventArgs e)
        {
            var notifier = Panel.GetNotifier();
            notifier(Handle, sender, e, notifier.IsEnabled());
        }

        public void Dispose()
        {
            Panel.NotifyEvent -= _OnNotifyEvent;
        }
    }
}
