// The file dialog's comm term: the dialog's messages to and from the host.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogTerm : CommTermEx
    {
        public FileDialogTerm(IMessageChannel outputTransfer) : base(outputTransfer)
        {
            Register();
        }

        /// <summary>The one term, made by the factory on the host's first message.</summary>
        public static FileDialogTerm Instance { get; set; }

        /// <summary>
        /// The host opens a file dialog: its handle, open or save, title, filter ("Parts|*.ipt|All files|*.*") and the
        /// entry selected first, the folder and file name it starts with, the folder of its settings. The reply: whether
        /// it was closed with OK.
        /// </summary>
        [MessageHandlerEx]
        void ShowFileDialog(long fileDialogInterface, bool isOpenFileDialog, string title, string filter, int filterIndex,
                            string initialDirectory, string fileName, string presettingsFolder, BinaryWriter replies)
        {
            var data = new FileDialogData(fileDialogInterface, isOpenFileDialog, filter, filterIndex, initialDirectory, fileName, presettingsFolder);
            replies.Write(FileDialogMgr.Get().ShowFileDialog(data, title));
        }

        public void DialogInitialized(long fileDialogInterface) => _SendMessage(nameof(DialogInitialized), fileDialogInterface);

        /// <summary>
        /// The files chosen: the host answers non-zero to keep the dialog open, and may give new paths for chosen ones
        /// (a count of old/new pairs). An empty reply closes the dialog as it is.
        /// </summary>
        public void FileNameOK(long fileDialogInterface, string[] selectedFiles, out int bReturnDialog, out Dictionary<string, string> remap)
        {
            BinaryReader reply = _SendMessage(nameof(FileNameOK), fileDialogInterface, selectedFiles);
            remap = new Dictionary<string, string>();
            bReturnDialog = 0;
            if (reply.BaseStream.Length == 0)
            {
                return;
            }
            bReturnDialog = reply.ReadInt32();
            for (int count = reply.ReadInt32(); count > 0; --count)
            {
                string from = reply._ReadString();
                remap[from] = reply._ReadString();
            }
        }

        public void FileNameChange(long fileDialogInterface, string[] selectedFiles) => _SendMessage(nameof(FileNameChange), fileDialogInterface, selectedFiles);

        /// <summary>A button of the dialog by its category and id; the host's reply is handed back as it is.</summary>
        public void ClickedButton(long fileDialogInterface, int category, int controlId, out BinaryReader result)
        {
            result = _SendMessage(nameof(ClickedButton), fileDialogInterface, category, controlId);
        }

        public void NewFolder(long fileDialogInterface, string currentDirectory) => _SendMessage(nameof(NewFolder), fileDialogInterface, currentDirectory);

        /// <summary>A control's new value; not sent while the control shows the host's own data (DataSetterLock).</summary>
        public void SetControlDataFromUI(long fileDialogInterface, int category, int controlId, int value)
        {
            if (!DataSetterLock.IsLocked(category, controlId))
            {
                _SendMessage(nameof(SetControlDataFromUI), fileDialogInterface, category, controlId, value);
            }
        }

        public void SetControlDataFromUI(long fileDialogInterface, int category, int controlId, string value)
        {
            if (!DataSetterLock.IsLocked(category, controlId))
            {
                _SendMessage(nameof(SetControlDataFromUI), fileDialogInterface, category, controlId, value);
            }
        }

        /// <summary>A control's data: visible, enabled, then what the control holds (see FileDialogDropDownCommon).</summary>
        public BinaryReader GetControlDataForUI(long fileDialogInterface, int category, int controlId)
        {
            return _SendMessage(nameof(GetControlDataForUI), fileDialogInterface, category, controlId);
        }

        /// <summary>The projects, as the data of the project box.</summary>
        public void GetProjectsForUI(long fileDialogInterface, out BinaryReader result)
        {
            result = _SendMessage(nameof(GetProjectsForUI), fileDialogInterface);
        }

        /// <summary>The path with the extension that the host gives it; an empty reply leaves the path as it is.</summary>
        public void ResolveFileExtension(long fileDialogInterface, string path, out string resolvedPath)
        {
            BinaryReader reply = _SendMessage(nameof(ResolveFileExtension), fileDialogInterface, path);
            resolvedPath = reply.BaseStream.Length == 0 ? path : reply._ReadString();
        }

        public void NavigateTo(long fileDialogInterface, IntPtr pidl) => _SendMessage(nameof(NavigateTo), fileDialogInterface, (long)pidl);

        public void SearchConditionTextChanged(long fileDialogInterface, IntPtr pidl, string searchCondition)
            => _SendMessage(nameof(SearchConditionTextChanged), fileDialogInterface, (long)pidl, searchCondition);
    }
}
