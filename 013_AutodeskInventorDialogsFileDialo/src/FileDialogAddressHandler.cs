// The address bar's side of the dialog: the folder shown, the navigation history behind the back, forward and
// history buttons, the typed address, and the breadcrumb.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.UIModel;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal class FileDialogAddressHandler
    {
        /// <summary>The folders navigated to, each with its item id list (owned here), oldest first.</summary>
        private readonly List<(string Path, IntPtr PIDL)> _History = new List<(string, IntPtr)>();
        private int _HistoryIndex = -1;
        /// <summary>Set while a history step is navigated to, so that it is not logged as a new entry.</summary>
        private bool _NavigatingHistory;
        private IntPtr _UpwardPIDL;
        private readonly FileDialogData _Data;

        public FileDialogAddressHandler(FileDialogData data, string initialDirectory)
        {
            _Data = data;
            CurrentDirectory = initialDirectory ?? string.Empty;
            AddressBox = new FileDialogAddressBox(data) { Id = "Address", Value = CurrentDirectory };
            BreadCrumbHandler = new FileDialogBreadCrumbHandler();
        }

        public FileDialogAddressBox AddressBox { get; }
        public FileDialogBreadCrumbHandler BreadCrumbHandler { get; }

        /// <summary>The folder that the browser shows.</summary>
        public string CurrentDirectory { get; private set; }

        /// <summary>The item id list of the last folder navigated to (a search result is no folder); owned here.</summary>
        public IntPtr LastDirectoryPIDL { get; private set; }

        /// <summary>Set while the user types in the address box, until the next navigation.</summary>
        public bool IsInputingAddress { get; set; }

        public bool IsBackwardBtnEnabled => _HistoryIndex > 0;
        public bool IsForwardBtnEnabled => _HistoryIndex >= 0 && _HistoryIndex < _History.Count - 1;
        public bool IsUpwardBtnEnabled => !string.IsNullOrEmpty(_GetParent(CurrentDirectory));

        /// <summary>Records where the browser went: the current folder, a new history entry unless a history step led there, the breadcrumb.</summary>
        public void LogNavigation(NavigationResult navResult)
        {
            CurrentDirectory = navResult.FullPath ?? string.Empty;
            if (string.IsNullOrEmpty(navResult.SearchCondition) && navResult.PIDL != IntPtr.Zero)
            {
                if (LastDirectoryPIDL != IntPtr.Zero)
                {
                    NativeMethods.ILFree(LastDirectoryPIDL);
                }
                LastDirectoryPIDL = NativeMethods.ILClone(navResult.PIDL);
            }
            if (!_NavigatingHistory && navResult.PIDL != IntPtr.Zero)
            {
                for (int i = _History.Count - 1; i > _HistoryIndex; --i)
                {
                    NativeMethods.ILFree(_History[i].PIDL);
                    _History.RemoveAt(i);
                }
                _History.Add((CurrentDirectory, NativeMethods.ILClone(navResult.PIDL)));
                _HistoryIndex = _History.Count - 1;
            }
            _NavigatingHistory = false;
            BreadCrumbHandler.SetPath(CurrentDirectory);
        }

        public bool Backward(out IntPtr pidl) => LocateTo(_HistoryIndex - 1, out pidl);

        public bool Forward(out IntPtr pidl) => LocateTo(_HistoryIndex + 1, out pidl);

        /// <summary>The history entry at index; the list stays owned by the history.</summary>
        public bool LocateTo(int index, out IntPtr pidl)
        {
            pidl = IntPtr.Zero;
            if (index < 0 || index >= _History.Count)
            {
                return false;
            }
            _HistoryIndex = index;
            _NavigatingHistory = true;
            pidl = _History[index].PIDL;
            return true;
        }

        /// <summary>The parent of the current folder; its list is kept until the next step up.</summary>
        public bool Upward(out IntPtr pidl)
        {
            pidl = IntPtr.Zero;
            string parent = _GetParent(CurrentDirectory);
            if (string.IsNullOrEmpty(parent))
            {
                return false;
            }
            if (_UpwardPIDL != IntPtr.Zero)
            {
                NativeMethods.ILFree(_UpwardPIDL);
            }
            _UpwardPIDL = FileDialogUtil.ParseDisplayName(parent, out int _);
            pidl = _UpwardPIDL;
            return pidl != IntPtr.Zero;
        }

        /// <summary>The history as menu items, the latest first, the current one checked; the id ends in the entry's index.</summary>
        public IEnumerable<UIMContextMenuItem> GetHistoryMenuItems()
        {
            for (int i = _History.Count - 1; i >= 0; --i)
            {
                yield return new UIMContextMenuItem { Id = "NavigationHistory_" + i, Text = _History[i].Path, IsCheckable = true, IsChecked = i == _HistoryIndex };
            }
        }

        /// <summary>
        /// Goes to a typed address: resolved as a folder off the UI thread, then browsed to (the current folder is
        /// refreshed) and kept in the address box's list; what cannot be resolved is reported and the address selected
        /// again.
        /// </summary>
        public void TryAddress(string address)
        {
            var resolver = new FileDialogPathResolver(this, _Data);
            resolver.ResolverFinished += _OnResolverFinished;
            _Data.PathResolverMgr.GetResolver(FileDialogPathResolverMgr.ESolverType.AddressHandler)?.Cancel();
            _Data.PathResolverMgr.SetResolver(FileDialogPathResolverMgr.ESolverType.AddressHandler, resolver);
            resolver.ParseAsDirectoryAsync(true, address);
        }

        private static void _OnResolverFinished(object sender, EventArgs args)
        {
            if (!(args is PathResolverFinishedEventArgs resolveArgs) || !(resolveArgs.ResolverOwner is FileDialogAddressHandler handler))
            {
                return;
            }
            handler._Data.PathResolverMgr.SetResolver(FileDialogPathResolverMgr.ESolverType.AddressHandler, null);
            handler.IsInputingAddress = false;
            FileDialogUIBridge bridge = handler._Data.UIBridge;
            if (resolveArgs.ResolvedPIDL != IntPtr.Zero)
            {
                if (string.Equals(resolveArgs.ResolvedFullPath, handler.CurrentDirectory, StringComparison.OrdinalIgnoreCase) && handler._History.Any())
                {
                    bridge?.RefreshShellView();
                }
                else
                {
                    bridge?.NavigateTo(resolveArgs.ResolvedPIDL);
                }
                handler.AddressBox.AddTail(resolveArgs.ResolvedFullPath);
                NativeMethods.CoTaskMemFree(resolveArgs.ResolvedPIDL);
            }
            else if (resolveArgs.Result != EPathNameResult.OK)
            {
                bridge?.ShowErrorMessagebox(resolveArgs.Result, resolveArgs.ResolvingPath);
                bridge?.AddressBoxSelectAll();
            }
        }

        private static string _GetParent(string path)
        {
            try
            {
                return string.IsNullOrEmpty(path) ? null : Path.GetDirectoryName(path.TrimEnd(Path.DirectorySeparatorChar)) ?? null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }

    /// <summary>The address box: the folder typed or shown, with the addresses used before as its list.</summary>
    internal class FileDialogAddressBox : FileDialogDropDownBase
    {
        public FileDialogAddressBox(FileDialogData data) : base(data)
        {
            IsEditable = true;
            IsAutoCompleteEnabled = true;
            SubType = ComboBoxSubType.eAddressBox;
        }

        /// <summary>Adds an address to the end of the list, once.</summary>
        public void AddTail(string address)
        {
            if (!string.IsNullOrEmpty(address) && !Items.Any(i => string.Equals(i.Text, address, StringComparison.OrdinalIgnoreCase)))
            {
                Items.Add(new FileDialogSelectorItem(address, address, address) { Id = Id + "_" + Items.Count });
            }
        }

        protected override void _OnValueChanged()
        {
            Owner.AddressHandler.IsInputingAddress = !string.Equals(Value, Owner.AddressHandler.CurrentDirectory, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>An address picked from the list is gone to when the list closes.</summary>
        protected override void _OnDropDownClosed()
        {
            if (SelectedItem != null && !string.Equals(SelectedItem.Text, Owner.AddressHandler.CurrentDirectory, StringComparison.OrdinalIgnoreCase))
            {
                Owner.AddressHandler.TryAddress(SelectedItem.Text);
            }
        }

        public override void OnAutoCompleteAccepted(bool bFromEnterKey)
        {
            if (bFromEnterKey)
            {
                Owner.AddressHandler.TryAddress(Value);
            }
        }
    }
}
