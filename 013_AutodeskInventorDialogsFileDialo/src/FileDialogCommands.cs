using System;
using System.ComponentModel;
using Autodesk.UIModel;
using System.Windows;
using System.Windows.Input;
using Autodesk.Inventor.Dialogs.FileDialog.Control;
using System.Windows.Controls;
using System.IO;
using System.Linq;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    /// <summary>
    /// Base for the dialog's WPF commands. Every command shares the dialog data model passed in at
    /// construction.
    /// </summary>
    internal abstract class FileDialogCommand : ICommand
    {
        /// <summary>
        /// Dialog data model that the commands are bound to.
        /// </summary>
        protected FileDialogData DlgData { get; set; }

        public FileDialogCommand(FileDialogData dlgData)
        {
            DlgData = dlgData;
        }

        /// <summary>
        /// Dynamically request that CommandManager re-query commands for their enabled status when
        /// the user interface may have changed to cause that status changed.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Forwarding to RequerySuggested lets WPF re-evaluate CanExecute on its own; the
            // commands never raise the event themselves.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);

    }

    /// <summary>
    /// Class for backward command.
    /// </summary>
    internal class BackwardCommand : FileDialogCommand
    {
        public BackwardCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            // The enabled state comes from the address handler's navigation history.
            return DlgData.AddressHandler.IsBackwardBtnEnabled;
        }

        public override void Execute(object parameter)
        {
            IntPtr pidl;
            // Navigation happens only when the history step succeeds and yields a PIDL.
            if (DlgData.AddressHandler.Backward(out pidl))
            {
                // Jump to the result.
                DlgData.ExplorerBrowserHost?.NavigateTo(pidl);
            }
        }
    }

    /// <summary>
    /// Class for forward command.
    /// </summary>
    internal class ForwardCommand : FileDialogCommand
    {
        public ForwardCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return DlgData.AddressHandler.IsForwardBtnEnabled;
        }

        public override void Execute(object parameter)
        {
            IntPtr pidl;
            if (DlgData.AddressHandler.Forward(out pidl))
            {
                // Jump to the result.
                DlgData.ExplorerBrowserHost?.NavigateTo(pidl);
            }
        }
    }

    /// <summary>
    /// Class for upward command.
    /// </summary>
    internal class UpwardCommand : FileDialogCommand
    {
        public UpwardCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return DlgData.AddressHandler.IsUpwardBtnEnabled;
        }

        public override void Execute(object parameter)
        {
            IntPtr pidl = IntPtr.Zero;
            if (DlgData.AddressHandler.Upward(out pidl))
            {
                // Jump to the result.
                DlgData.ExplorerBrowserHost?.NavigateTo(pidl);
            }
        }
    }

    /// <summary>
    /// Class for opening navigation menu.
    /// </summary>
    internal class NavigationHistoryMenuOpenCommand : FileDialogCommand
    {
        public NavigationHistoryMenuOpenCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Gets the parameter.
            var menuArgs = parameter as OpenMenuEventArgs;
            // Only OpenMenuEventArgs is handled; any other parameter leaves the menu without
            // items.
            if (menuArgs == null)
                return;

            // Sets ItemsSource.
            menuArgs.ItemsSource = DlgData.AddressHandler.GetHistoryMenuItems();
        }
    }

    /// <summary>
    /// Class for navigation history item.
    /// </summary>
    internal class NavigationHistoryItemSelectedCommand : FileDialogCommand
    {
        public NavigationHistoryItemSelectedCommand(FileDialogData dlgData) : base(dlgData) { }

        /// <summary>
        /// This gets called for every item, not just for default selector or drop arrow.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            // Gets the parameter.
            var item = parameter as UIMContextMenuItem;
            // Any parameter that is not a menu item counts as executable. Only an item that is
            // already checked is disabled, so the current history entry cannot be chosen again.
            if (item == null)
                return true;

            // Checks the current value.
            else if (item.IsChecked == null)
                return true;
            else
                return (item.IsChecked.ToBool() == false);
        }

        /// <summary>
        /// This gets called for every item, not just for default selector or drop arrow.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // Gets the parameter.
            var item = parameter as UIMContextMenuItem;
            if (item == null)
                return;

            int index = FileDialogUtil.GetIndexFromIdName(item.Id);
            // An Id that does not map to a history index (-1) does nothing.
            if (index != -1)
            {
                IntPtr pidl = IntPtr.Zero;
                if (DlgData.AddressHandler.LocateTo(index, out pidl))
                {
                    // Jump to the result.
                    DlgData.ExplorerBrowserHost?.NavigateTo(pidl);
                }
            }
        }
    }

    /// <summary>
    /// Class for go-to command.
    /// </summary>
    internal class GoToCommand : FileDialogCommand
    {
        public GoToCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // The dialog itself is passed as the parameter so that its address box text can be
            // selected after the address is tried.
            if (parameter is FileDialogUI fileDialog)
            {
                DlgData.AddressHandler.TryAddress(DlgData.AddressHandler.AddressBox.Value);
                fileDialog.AddressComboBox.SelectAll();
            }
        }
    }

    /// <summary>
    /// Class for refresh command.
    /// </summary>
    internal class RefreshCommand : GoToCommand
    {
        public RefreshCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            // Refresh reuses the go-to logic and is blocked while the user is still typing an
            // address.
            return !DlgData.AddressHandler.IsInputingAddress;
        }
    }

    /// <summary>
    /// Class for breadcrumb folder command.
    /// </summary>
    internal class BreadCrumbFolderCommand : FileDialogCommand
    {
        public BreadCrumbFolderCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Gets the item.
            var breadCrumbItem = parameter as FileDialogAddressBreadCrumbItem;
            if (breadCrumbItem == null)
                return;

            // Jumps.
            IntPtr pidl = breadCrumbItem?.ShellNode?.PIDL ?? IntPtr.Zero;
            // A crumb without a shell node or PIDL does nothing.
            if (pidl == IntPtr.Zero)
                return;
            DlgData?.ExplorerBrowserHost?.NavigateTo(pidl);
        }

    }

    /// <summary>
    /// Class for opening breadcrumb separator menu.
    /// </summary>
    internal class BreadCrumbSeparatorMenuOpenCommand : FileDialogCommand
    {
        public BreadCrumbSeparatorMenuOpenCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Updates the breadcrumb separator menu.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // Gets the parameter.
            var breadCrumbItem = parameter as FileDialogAddressBreadCrumbItem;
            if (breadCrumbItem == null)
                return;
            try
            {
                // The menu is filled synchronously first, and the asynchronous update then
                // completes or refreshes it. Exceptions from either call are swallowed.
                DlgData.AddressHandler.BreadCrumbHandler.UpdateMenuItems(breadCrumbItem);
                DlgData.AddressHandler.BreadCrumbHandler.UpdateMenuItemsAsync(breadCrumbItem);
            }
            catch { }
        }


    }

    /// <summary>
    /// Class for breadcrumb separator menu item selected command.
    /// </summary>
    internal class BreadCrumbSeparatorItemSelectedCommand : FileDialogCommand
    {
        public BreadCrumbSeparatorItemSelectedCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Gets the parameter.
            var menuItem = parameter as FileDialogAddressBreadCrumbMenuItem;
            if (menuItem == null)
                return;

            // Jumps.
            DlgData.ExplorerBrowserHost?.NavigateTo(menuItem.ShellNode.PIDL);
        }

    }

    /// <summary>
    /// Class for select all command.
    /// </summary>
    internal class SelectAllAddressBoxCommand : FileDialogCommand
    {
        public SelectAllAddressBoxCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var fileDialog = parameter as FileDialogUI;
            fileDialog?.AddressComboBox.SelectAll();
        }
    }

    /// <summary>
    /// Class for new folder command.
    /// </summary>
    internal class NewFolderCommand : FileDialogCommand
    {
        public NewFolderCommand(FileDialogData dlgData) : base(dlgData) { }

        public override Boolean CanExecute(Object parameter)
        {
            return true;
        }

        public override void Execute(Object parameter)
        {
            var fileDialog = parameter as FileDialogUI;
            if (fileDialog is null) return;

            // The folder is created in the current directory by the client, through
            // FileDialogTerm.
            FileDialogTerm.Instance.NewFolder(DlgData.FileDialogInterface, fileDialog.FileDialogData.CurrentDir);
        }
    }

    /// <summary>
    /// Class for select all command.
    /// </summary>
    internal class SelectAllFileNameBoxCommand : FileDialogCommand
    {
        public SelectAllFileNameBoxCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            FileDialogUI fileDialog = parameter as FileDialogUI;
            // A missing dialog or combo box disables the command instead of throwing.
            if (fileDialog is null || fileDialog.FileNameComboBox is null) return false;
            return  fileDialog.FileNameComboBox.IsEnabled;
        }

        public override void Execute(object parameter)
        {
            var fileDialog = parameter as FileDialogUI;
            if (fileDialog is null) return;

            SelectorControl selectorCtrl = fileDialog.FileNameComboBox;
            if (selectorCtrl is null) return;

            // Select all content in filename box to facilitate replacing content.
            selectorCtrl.SelectAll();
        }
    }

    /// <summary>
    /// Class for focusing the file type box.
    /// </summary>
    internal class FocusFileTypeBoxCommand : FileDialogCommand
    {
        public FocusFileTypeBoxCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            FileDialogUI fileDialog = parameter as FileDialogUI;
            if (fileDialog is null || fileDialog.ExtensionsComboBox is null) return false;
            return fileDialog.ExtensionsComboBox.IsEnabled;
        }

        public override void Execute(object parameter)
        {
            var fileDialog = parameter as FileDialogUI;
            if (fileDialog is null) return;

            SelectorControl selectorCtrl = fileDialog.ExtensionsComboBox;
            if (selectorCtrl is null) return;

            // Move focus to FileType box to enable changing selection by typing.
            var comboBox = selectorCtrl.GetComboBox();

            comboBox?.Focus();
        }
    }


    /// <summary>
    /// Class for the filter all command.
    /// </summary>     
    internal class FilterAllCommand : FileDialogCommand
    {

        public FilterAllCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            if (DlgData == null)
            {
                return;
            }

            // We can have FileNameBox as Exported TIFF#2.tif.
            // Earlier implementation was putting "Exported TIFF*" to FileNameBox. This is causing issues with parsing exact string.
            // Now just empty the control.
            if (!string.IsNullOrWhiteSpace(DlgData.FileNameBox.Value) &&
                FileDialogUtil.HasWildChar(DlgData.FileNameBox.Value))
            {
                DlgData.FileNameBox.Value = string.Empty;
            }

            // Sets the filter to *.* so that every file is shown.
            string[] filterSpecs = new string[] { "*.*" };
            DlgData.Filter?.SetFilterSpec(filterSpecs);

        }
    }

    /// <summary>
    /// Class for focusing the project box.
    /// </summary>
    internal class FocusProjectBoxCommand : FileDialogCommand
    {
        public FocusProjectBoxCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            FileDialogUI fileDialog = parameter as FileDialogUI;
            if (fileDialog is null || fileDialog.ProjectComboBox is null) return false;
            return fileDialog.ProjectComboBox.IsEnabled;
        }

        public override void Execute(object parameter)
        {
            var fileDialog = parameter as FileDialogUI;
            if (fileDialog is null) return;

            SelectorControl selectorCtrl = fileDialog.ProjectComboBox;
            if (selectorCtrl is null) return;

            // Move focus to Project box to enable changing selection by typing.
            var comboBox = selectorCtrl.GetComboBox();

            comboBox?.Focus();
        }
    }

    internal class ProjectEditCommand : FileDialogCommand
    {
        public ProjectEditCommand(FileDialogData dlgData) : base(dlgData) { }

        public override Boolean CanExecute(Object parameter)
        {
            return true;
        }

        public override void Execute(Object parameter)
        {
            if (!(parameter is FileDialogUI fileDialog)) return;

            // Call client.
            FileDialogTerm.Instance.ClickedButton(DlgData.FileDialogInterface, 0, 1, out BinaryReader _);

            // Visibility is checked after the client call, because the client may have just turned
            // the project box on.
            if (DlgData.ProjectBox.Visibility == Visibility.Visible)
            {
                // If we are now showing a Project box we need to update content and filters.
                DlgData.GetControlDataForUI(0, 0);
                DlgData.GetControlDataForUI(0, 5);
                DlgData.GetControlDataForUI(0, 11);
            }
        }
    }

    /// <summary>
    /// Class for Enabling/Disabling "Don't show warning for inplace command"
    /// </summary>     
    internal class CloseWarningCommand : FileDialogCommand
    {

        public CloseWarningCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Disable the warning.
            DlgData.InPlaceWarningType = FileDialogInPlaceWarningType.eIgnoreWarning;
        }
    }

    /// <summary>
    /// Class for IPropertiesCommand command.
    /// </summary>
    internal class IPropertiesCommand : FileDialogCommand
    {
        public IPropertiesCommand(FileDialogData dlgData) : base(dlgData) 
        {
        }

        public override bool CanExecute(object parameter)
        {
            return DlgData.IsIPropertiesBtnEnabled;
        }

        public override void Execute(object parameter)
        {
            // The command does nothing unless the dialog is passed as the parameter, even though
            // the dialog is not used further.
            if (!(parameter is FileDialogUI fileDialog))
            {
                return;
            }

            // Call client.
            FileDialogTerm.Instance.ClickedButton(DlgData.FileDialogInterface, 0, 9, out BinaryReader _);
        }
    }

    /// <summary>
    /// Class for ExportPreviewCommand command.
    /// </summary>
    internal class ExportPreviewCommand : FileDialogCommand
    {
        public ExportPreviewCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            // Command is valid for Export preview dialog.
            return DlgData.IsExportPreviewBtnEnabled;
        }

        public override void Execute(object parameter)
        {
            // Gets the owner dialog.
            var dialog = DlgData.Owner;
            if (dialog == null)
                return;

            // Closes the dialog.
            dialog.DialogResult = false;
            dialog.Close();

            // Call client.
            FileDialogTerm.Instance.ClickedButton(dialog.FileDialogData.FileDialogInterface, 2, 0, out BinaryReader _);
        }
    }

    /// <summary>
    /// Class for MoreOptions command.
    /// </summary>
    internal class MoreOptionsCommand : FileDialogCommand
    {
        public MoreOptionsCommand(FileDialogData dlgData) : base(dlgData) { }

        public override bool CanExecute(object parameter)
        {
            return DlgData.IsOptionsBtnEnabled;
        }

        public override void Execute(object parameter)
        {
            // Call client.
            FileDialogTerm.Instance.ClickedButton(DlgData.FileDialogInterface, 2, 1, out BinaryReader _);
        }
    }


    /// <summary>
    /// This class represents an item in the selection of FileDialog.
    /// </summary>
    internal class SelectionItem : IDisposable
    {
        /// <summary>
        /// The display name, which is used to show in FileNameBox.
        /// </summary>
        public String DisplayName { get; set; }

        /// <summary>
        /// The full path of the item.
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Display options for the item, which is also the value retrieved from ItemSelectionData.
        /// </summary>
        public Int32 Flag { get; set; }

        /// <summary>
        /// The PIDL for the item.
        /// </summary>
        public IntPtr PIDL { get; set; }

        public void Dispose()
        {
            // The PIDL is freed with CoTaskMemFree and then zeroed, so calling Dispose again is
            // harmless.
            if(PIDL != IntPtr.Zero)
            {
                NativeMethods.CoTaskMemFree(PIDL);
                PIDL = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// Class for ShellLink item.
    /// </summary>
    internal class ShellLinkItem : IDisposable
    {
        /// <summary>
        /// Full path of link item, which is a *.lnk file.
        /// </summary>
        public string LinkFullPath { get; set; }

        /// <summary>
        /// Individual target of the link item, which can be some type of file, folder or computer.
        /// </summary>
        public string TargetFullPath { get; set; }

        /// <summary>
        /// Display options for the item, which is also the value retrieved from ItemSelectionData.
        /// </summary>
        public Int32 Flag { get; set; }

        /// <summary>
        /// The PIDL for target of link item.
        /// </summary>
        public IntPtr TargetPIDL { get; set; }

        public void Dispose()
        {
            if (TargetPIDL != IntPtr.Zero)
            {
                NativeMethods.CoTaskMemFree(TargetPIDL);
                TargetPIDL = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Clears the resolved target while keeping LinkFullPath, so the same link item can be
        /// resolved again.
        /// </summary>
        public void ResetResult()
        {
            TargetFullPath = String.Empty;

            if(TargetPIDL != IntPtr.Zero)
            {
                NativeMethods.CoTaskMemFree(TargetPIDL);
                TargetPIDL = IntPtr.Zero;
            }

            Flag = 0;
        }
    }

    /// <summary>
    /// Class for navigation result.
    /// </summary>
    internal class NavigationResult
    {
        public IntPtr PIDL { get; set; }

        public Int32 WarningType { get; set; }

        public string DisplayName { get; set; }

        public string FullPath { get; set; }

        public string SearchCondition { get; set; }

        public string SearchScope { get; set; }
    }
}
