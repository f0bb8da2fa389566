using System.Collections.Generic;
using System.Linq;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    /// <summary>
    /// The property panels that the host's dialogs show, by the host's dialog handle. The item operations of a
    /// dialog are those of its panel (060's UIModel_Extensions).
    /// </summary>
    internal class DialogManager
    {
        public static DialogManager Instance { get; } = new DialogManager();

        private readonly Dictionary<ulong, DialogMapItem> _Dialogs = new Dictionary<ulong, DialogMapItem>();

        /// <summary>The panel of a dialog; null for a handle that no dialog has.</summary>
        public UIMCmdPanel this[ulong hDialog]
        {
            get { return Find(hDialog)?.Panel; }
        }

        public DialogMapItem Find(ulong hDialog)
        {
            _Dialogs.TryGetValue(hDialog, out DialogMapItem dialog);
            return dialog;
        }

        public DialogMapItem Find(UIMCmdPanel panel)
        {
            return _Dialogs.Values.FirstOrDefault(x => x.Panel == panel);
        }

        internal IEnumerable<DialogMapItem> Dialogs
        {
            get { return _Dialogs.Values; }
        }

        /// <summary>A dialog's panel is shown under its handle; the one that it had before is let go.</summary>
        public DialogMapItem Add(ulong hDialog, UIMCmdPanel panel, string dialogName, string title)
        {
            Remove(hDialog);
            var dialog = new DialogMapItem(hDialog, panel, dialogName, title);
            _Dialogs.Add(hDialog, dialog);
            return dialog;
        }

        public void Remove(ulong hDialog)
        {
            DialogMapItem dialog = Find(hDialog);
            if (dialog != null)
            {
                _Dialogs.Remove(hDialog);
                dialog.Dispose();
            }
        }
    }
}
