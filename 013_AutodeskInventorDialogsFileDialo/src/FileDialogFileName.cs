/*
 * Editable file-name box with autocomplete and multi-file paste. When the user picks a history
 * entry or types text that differs from the display string built from the current selection, it
 * clears the explorer selection and Owner.SelectedItems. It then enables file-name change
 * detection. Opening the drop-down refills the history from the current text, and accepting
 * autocomplete with Enter applies the dialog inputs.
 */
using Autodesk.Inventor.IPC;
using Autodesk.UIModel;
using Autodesk.UIModel.Events;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    class FileDialogFileName : FileDialogDropDownBase
    {
        public FileDialogFileName(FileDialogData data) : base(data)
        {
            IsEditable = true;
            IsAutoCompleteEnabled = true;
            SubType = ComboBoxSubType.eFileNameBox;
            PasteFileMode = EPasteFileMode.Multiple;
        }

        protected override void _OnSelectionChanged()
        {
            // set SelectedFilesToOpen when users set item in the history list
            if (Owner.SelectedItems.Any() && SelectedItem.Text != FileDialogUtil.GetDisplayStrForSelectedFiles(Owner.SelectedItems))
            {
                Owner.ExplorerBrowserHost?.UnselectAll();
                Owner.SelectedItems = new SelectionItem[0];
            }

            Owner?.Owner?.EnableChangeDetector(TypeToDetect.eDetectFileNameChange);
        }

        protected override void _OnValueChanged()
        {
            // set SelectedFilesToOpen when users changed value after selecting some files
            if (Owner.SelectedItems.Any() && Value != FileDialogUtil.GetDisplayStrForSelectedFiles(Owner.SelectedItems))
            {
                Owner.ExplorerBrowserHost?.UnselectAll();
                Owner.SelectedItems = new SelectionItem[0];
            }

            Owner?.Owner?.EnableChangeDetector(TypeToDetect.eDetectFileNameChange);
        }


        protected override void _OnDropDownOpened()
        {
            Owner.PopulateFileNameHistory(Value);
        }

        /// <summary>
        /// Only acceptance by the Enter key applies the inputs; other acceptance only leaves the
        /// text in place.
        /// </summary>
        public override void OnAutoCompleteAccepted(bool bFromEnterKey)
        {
            if (bFromEnterKey)
            {
                Owner?.Owner?.ApplyInputs();
            }
        }

        /// <summary>
        /// Strips surrounding quotes and keeps the last path segment, so "\"C:\A\b.ipt\"" becomes
        /// "b.ipt"; a null value becomes empty.
        /// </summary>
        internal void RemoveDirectoryInfo()
        {
            var curValue = Value?.Trim('"') ?? string.Empty;
            Value = Path.GetFileName(curValue);
        }
    }
}
