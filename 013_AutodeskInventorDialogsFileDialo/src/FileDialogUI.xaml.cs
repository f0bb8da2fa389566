using Autodesk.Inventor.Dialogs.FileDialog.Control;

using Autodesk.UIModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
	/// <summary>
	/// Interaction logic for FileDialogUI.xaml
	/// </summary>
	public partial class FileDialogUI : Window, IThemeSupport
	{
		private bool? _CloseAfterInitialization;
		private Task<FileDialogPresetter> _PresetTask;
		private _UIBridgeImpl _UIBridge;
		private bool _bInitialLocationAdjusted;
		private ExplorerBrowserHost _ExplorerBrowserHost;
		private FileDialogChangeDetector _ChangeDetector;
		private List<System.Windows.Controls.Control> _ControlsDisabledForResolving;
		private string _InputtedText = string.Empty;

		public FileDialogUI(FileDialogData dlgData)
		{
			// Read settings from json file in string, GetAllControlDataForUI() will parse this string
			// It helps to reduce the waiting time from FileDialog creation start to dialog window display
			_StartReadSettingsAsync(dlgData.PresettingsFolder);

			InitializeComponent();

			FileDlgTheme = new FileDialogTheme(this);

			FileDialogMgr.Get().AddFileDialogUI(dlgData.FileDialogInterface, this);

			FileDialogData = dlgData;
			dlgData.Owner = this;
			DataContext = FileDialogData;

			ExtensionsComboBox.DataContext = dlgData.Filter;
			ProjectComboBox.DataContext = dlgData.ProjectBox;
			FileNameComboBox.DataContext = dlgData.FileNameBox;
			AddressComboBox.DataContext = dlgData.AddressHandler.AddressBox;

			FileDialogOptionsUC.Owner = this;
			FileDialogOptionsUC.Initialize();

			if (ActionsTooBar.DataContext is FileDialogToolBar actionsCat)
			{
				actionsCat.CmdTarget = new UIMToolBarHandler(this);
			}

			if (FlagsTooBar.DataContext is FileDialogToolBar flagsCat)
			{
				flagsCat.CmdTarget = new UIMToolBarHandler(this);
			}

			_ConstructUIBridge();
			Closing += FileDialogUI_Closing;
		}

		private void FileDialogUI_Closing(object sender, CancelEventArgs e)
		{
			if (_CloseAfterInitialization == null)
			{
				_CloseAfterInitialization = true;
			}

			// Closing before Window_Loaded has finished turns this flag from null to true and
			// cancels that close. Window_Loaded then sets it to false and calls Close() itself, so
			// the close runs only after the load has finished.
			if (_CloseAfterInitialization.GetValueOrDefault())
			{
				e.Cancel = true;
				return;
			}

			if (DialogResult.GetValueOrDefault())
			{
				FileDialogData.AddRecentFolder();
			}

			_SaveSettings();
		}

		/// <summary>
		/// Nothing here marks WM_NCLBUTTONDOWN as handled, so title-bar dragging still reaches
		/// default processing. Only the browser back and forward app commands are consumed.
		/// </summary>
		private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
		{
			switch (msg)
			{
				case 0x0319: // WM_APPCOMMAND
				{
					// The app command sits in the high word of lParam. The macro strips the device
					// bits so the value can be compared with the browser commands.
					long lp = NativeMethods.GET_APPCOMMAND_LPARAM(lParam);
					switch (lp)
					{
						case 0x0001: // APPCOMMAND_BROWSER_BACKWARD
							{
								FileDialogData.BackwardCmd.Execute(null);
								handled = true;
								break;
							}
						case 0x0002: // APPCOMMAND_BROWSER_FORWARD
							{
								FileDialogData.ForwardCmd.Execute(null);
								handled = true;
								break;
							}
					}
					break;
				}
				case 0x00A1: // WM_NCLBUTTONDOWN
				{
					_HideAutoCompleteWnd();
					break;
				}
			}
			return System.IntPtr.Zero;
		}

		private void _HideAutoCompleteWnd()
		{
			FileDialogData.AddressHandler.AddressBox.IsAutoCompleteOpen = false;
			FileDialogData.FileNameBox.IsAutoCompleteOpen = false;
		}

		#region "UIBridge"
		private void _StartReadSettingsAsync(string settingsFolder)
		{
			_PresetTask = FileDialogPresetter.ReadSettingsAsync(settingsFolder);
		}

		private FileDialogPresetter _WaitSettings()
		{
			if (_PresetTask != null)
			{
				try
				{
					_PresetTask.Wait();
					return _PresetTask.Result;
				}
				catch
				{
					// Forget about presetter if read setting failed.
				}
			}
			return null;
		}

		#endregion "UIBridge"
		#region "Color theme"

		public UIMColorTheme Theme => UIMThemeManager.Instance[FileDlgTheme?.ColorThemType ?? UIModelColorThemeType.LightTheme];
		internal FileDialogTheme FileDlgTheme { get; private set; }
		#endregion "Color theme"

		private void _ConstructUIBridge()
		{
			if (_UIBridge == null)
			{
				_UIBridge = new _UIBridgeImpl(this);
				FileDialogData.UIBridge = _UIBridge;
			}
		}

		private void _DestructUIBridge()
		{
			if (_UIBridge != null)
			{
				FileDialogData.UIBridge = null;
				_UIBridge = null;
			}
		}

		protected override void OnLocationChanged(System.EventArgs e)
		{
			base.OnLocationChanged(e);
			if(!_bInitialLocationAdjusted)
			{
				// OnLocationChanged() can be called more than once. _bInitialLocationAdjusted assures
				// that its body is executed only once.
				_bInitialLocationAdjusted = true;

				// The first call to _WaitSettings may block here until the settings read has
				// finished. Window_Loaded reads the same finished task afterwards.
				FileDialogPresetter presetter = _WaitSettings();
				presetter?.SyncToDialogPosition(this);

				FileDlgTheme.InitializeThemeMode();
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			FileDlgTheme.SetTitleBarColorMode();

			FileDialogPresetter presetter = _WaitSettings();
			presetter?.SyncToDialogLayouts(this);

			// Customize windows explorer
			// Create the windows control to host Windows Explorer, this.FDExplorerBrowserHost needs to be set before FileDialogData.GetControlData()
			_ExplorerBrowserHost = new ExplorerBrowserHost(this)
			{
				HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
				VerticalAlignment = System.Windows.VerticalAlignment.Stretch
			};

			bool more = false;
			try
			{
				// Add the interop host control.
				_ExplorerBrowserHostContainer.Child = _ExplorerBrowserHost;
			}
			catch
			{
				more = true;
			}
			finally
			{
				// Any close requested before load is kept here and carried out by the Close()
				// below. Setting the flag to false afterwards means later Closing events go ahead
				// normally.
				more = more || _CloseAfterInitialization.GetValueOrDefault();
				_CloseAfterInitialization = false;
			}

			if (more)
			{
				Close(); // Manually close the window to hit or trigger some things further.
				return;
			}

			// The host must be assigned before GetAllControlDataForUI below, which depends on the
			// explorer browser existing.
			FileDialogData.ExplorerBrowserHost = _ExplorerBrowserHost;
			if (FileDialogData.Filter.SelectedItem != null)
			{
				//Used specified filter to set filter spec
				_ExplorerBrowserHost?.SetFilterSpec(FileDialogData.Filter.SelectedIndex,
													FileDialogData.Filter.SelectedItem.Text,
													FileDialogData.Filter.GetSelectedFilterSpec());
			}
			// Get the data as described in FileDialogData and display it in WPF
			FileDialogData.GetAllControlDataForUI();
			FileNameComboBox.SelectAll();
			SetAddressBreadcrumb();
			SetTextBoxContextMenu(AddressComboBox);
			SetTextBoxContextMenu(FileNameComboBox);

			_ChangeDetector = new FileDialogChangeDetector(this);
			_ChangeDetector.Start();
		}

		internal void OnInitialized()
		{
			//
			// Window_Loaded() will be called before the OnInitialized() indeed and yields the warning
			// message box when 1) FDUI is opened by setting bShowDisabled to TRUE, and 2) Reattachment
			// is called finally at OnIPCDataChangedEvent(). MessageBox() will disable relevant windows
			// explictily, including FDUI itself. So the workaround is to move the call by OnRender().
			//  
			FileDialogTerm.Instance.DialogInitialized(FileDialogData.FileDialogInterface);

			// The handle is zero until the window has a native window. In that case the hook is
			// simply not added.
			IntPtr hwnd = new WindowInteropHelper(this).Handle;
			if (hwnd != IntPtr.Zero)
			{
				HwndSource source = HwndSource.FromHwnd(hwnd);
				// This hook is added on every call to OnInitialized. OnContentRendered calls it
				// each time content is rendered.
				source?.AddHook(WndProc);
			}

			EnableChangeDetector(TypeToDetect.eDetectCurrentDirContentChange);
		}

		internal int OnFileNameOK()
		{
			int bReturnDialog = 0; // C-callback to Inventor host: FileDialogTerm.Instance.FileNameOK()
			Dictionary<string, string> remap;
			FileDialogTerm.Instance.FileNameOK(FileDialogData.FileDialogInterface, FileDialogData.SelectedFiles, out bReturnDialog, out remap);
			// A non-zero value from the host keeps the dialog open. Callers set DialogResult only
			// when this method returns 0.
			if (0 != bReturnDialog)
			{
				if (remap.Any())
				{
					foreach (var pair in remap) // Should be only one remapping.
					{
						// Only the first matching entry is replaced for each key. If the same path
						// appears twice, the later copy keeps its old value.
						for (int i = 0; i < FileDialogData.SelectedFiles.Length; ++i)
						{
							if (FileDialogData.SelectedFiles[i] == pair.Key)
							{
								FileDialogData.SelectedFiles[i] = pair.Value;
								break;
							}
						}
					}
					// The host remapped a selected path. The callback runs again with the new
					// paths until it returns no further remapping, and only its final result is
					// used.
					return OnFileNameOK(); // Call the callback again.
				}
				return bReturnDialog;
			}

			return 0;
		}

		internal void OnFileNameChange()
		{
			FileDialogTerm.Instance.FileNameChange(FileDialogData.FileDialogInterface, FileDialogData.SelectedFiles);

			if (FileDialogData.IsOpenFileDialog)
			{
				FileDialogData.GetControlDataForUI(0, 9);
			}
			FileDialogData.GetControlDataForUI(0, 10);
			FileDialogOptionsUC.GetAllOptionsDataForUI();
			FileDialogData.GetControlDataForUI(0, 6);
			FileDialogData.GetControlDataForUI(0, 7);
			CommandManager.InvalidateRequerySuggested();

			FileDialogData.GetAllExtensionControlDataForUI();
		}

		internal void OnFolderChange()
		{
			// Empty to remove the file name directory from adornment
			FileDialogData.FileNameBox.RemoveDirectoryInfo();
			// Add the check for folder change, to refresh current folder file content if it is changed after directory navigation
			EnableChangeDetector(TypeToDetect.eDetectFileNameChange | TypeToDetect.eDetectCurrentDirContentChange);
		}

		internal void OnTypeChange()
		{
			EnableChangeDetector(TypeToDetect.eDetectFileNameChange);
		}

		internal void EnableChangeDetector(TypeToDetect type)
		{
			_ChangeDetector?.EnableType(type);
		}

		internal void ResetDetector(TypeToDetect type)
		{
			if (TypeToDetect.eDetectSearchConditionTextChange == type)
			{
				//clear the previous search condition cache for next bar appearing
				_ChangeDetector?.SetSearchCondition(string.Empty);

				_ChangeDetector?.ResetCounter(type, 0);
			}
		}

		internal FileDialogData FileDialogData { get; set; }
		#region "Commit OK/Cancel events"
		public void OnCommitSelection()
		{
			// The list is cleared first so an early return leaves no stale paths from an earlier
			// commit.
			FileDialogData.SelectedFiles = new string[0];

			if (!FileDialogData.SelectedItems.Any())
			{
				return;
			}

			// The first item decides whether this is a folder commit or a file commit. Other items
			// of the opposite kind are dropped.
			bool folderSelected = FileDialogUtil.IsFolder(FileDialogData.SelectedItems[0].Flag);

			int i = -1;
			List<string> lst = new List<string>();
			foreach (SelectionItem item in FileDialogData.SelectedItems)
			{
				i++;

				//The first element in the list has been handled, no need to proccess again
				if (0 == i)
				{
					continue;
				}

				//The element in list must have same file type with the first element
				if (folderSelected != FileDialogUtil.IsFolder(item.Flag))
				{
					continue;
				}

				lst.Add(item.FullPath);
			}
			//The first element in the list is not needed handled same as others, follow its type to decide whether continue to handle or not
			if (folderSelected == FileDialogUtil.IsFolder(FileDialogData.SelectedItems[0].Flag))
			{
				lst.Add(FileDialogData.SelectedItems[0].FullPath);
			}

			if (folderSelected)
			{
				//One by one to check if it is a valid shell link, then call navigation
				foreach (SelectionItem item in FileDialogData.SelectedItems)
				{
					if (item.PIDL == System.IntPtr.Zero &&
					   FileDialogUtil.IsFlagOn(item.Flag, FileDialogUtil.SFGAO_LINK))
					{
						//If the shell link is NOT valid, call messagebox to show relevant message
						FileDialogErrorHandler.MessageBox(this, Title, EPathNameResult.LinkTargetNotAccessible, new string[] { item.FullPath });
						return;
					}
				}

				//Turn shell link pointer to real folder pointer.
				_ExplorerBrowserHost.NavigateTo(FileDialogData.SelectedItems[0].PIDL);
			}
			else
			{
				//File path sent by Explorer.Browser may contains shell link name extension, remove for long name.
				string sFileName = System.IO.Path.GetFileName(lst[0]);
				// Special handling, if is a save dialog, should check file already exist or not.
				if (!FileDialogData.IsOpenFileDialog)
				{
					// First check the special name, don't allow user to input these as filename.
					// See http://msdn.microsoft.com/en-us/library/aa365247(v=VS.85).aspx
					if (FileDialogUtil.IsReservedFileName(sFileName))
					{
						FileDialogErrorHandler.MessageBox(this, Title, EPathNameResult.FileNameIsReserved, new string[] { sFileName });
						return;
					}

					// For a save dialog, the overwrite question is asked whenever a selected item
					// is committed, since selecting an item means the file exists. Answering No
					// cancels the commit.
					if (MessageBoxResult.No == FileDialogErrorHandler.MessageBox(this, Title, EPathNameResult.FileAlreadyExists, new string[] { sFileName }))
					{
						return;
					}
				}

				//One by one to check if it is a valid shell link
				foreach (SelectionItem item in FileDialogData.SelectedItems)
				{
					if (item.PIDL == System.IntPtr.Zero &&
					   FileDialogUtil.IsFlagOn(item.Flag, FileDialogUtil.SFGAO_LINK))
					{
						//If the shell link is NOT valid, call messagebox to show relevant message
						FileDialogErrorHandler.MessageBox(this, Title, EPathNameResult.LinkTargetNotAccessible, new string[] { item.FullPath });
						return;
					}
				}

				FileDialogData.SelectedFiles = lst.ToArray();
				FileDialogData.LogFileNameHistory(FileDialogData.SelectedFiles);

				if (OnFileNameOK() == 0)
				{
					DialogResult = true;
				}
			}
		}        // Parse user inputtings in filename editbox only, and finish the file dialog at last by calling IPC function.
		/// <summary>
		/// Add implementation for reparse add-in custom extension parameter in open filedialog MR#36396
		/// </summary>
		/// <param name="inputedString"></param>
		///<remarks>
		/// Add string param for decouple the limitation 
		/// between CommitInputs() and FileDialogData
		/// for refactoring the path string handler
		/// </remarks>
		private void CommitInputs(string inputedString)
		{
			if (string.IsNullOrWhiteSpace(inputedString))
			{
				EnableControls();
				return;
			}

			// The trimmed text is stored so OnResolverFinished can report it in error messages,
			// because that handler is static.
			_InputtedText = inputedString.Trim();

			List<string> inputList = new List<string>();
			FileDialogUtil.ParsePathInputs(_InputtedText, ref inputList);

			FileDialogPathResolver fdUIservice = new FileDialogPathResolver(this, FileDialogData);
			fdUIservice.ResolverFinished += OnResolverFinished;

			// Registering this resolver replaces any earlier one of the same type. ApplyInputs has
			// already cancelled all resolvers before this point.
			FileDialogData.PathResolverMgr?.SetResolver(FileDialogPathResolverMgr.ESolverType.FileDialogUI, fdUIservice);
			fdUIservice.ParseAsDirectoryFileAsync(false, inputList);
		}

		/// <summary>
		/// This handler is static. It finds its window through ResolverOwner, so the event does not
		/// tie the resolver to a specific instance.
		/// </summary>
		private static void OnResolverFinished(object sender, EventArgs args)
		{
			if (args is PathResolverFinishedEventArgs resolveArgs &&
			   resolveArgs.ResolverOwner is FileDialogUI ownerUI)
			{
				// For an unreachable link target, the path being resolved is reported rather than
				// the whole input line.
				string errorPath = resolveArgs.Result == EPathNameResult.LinkTargetNotAccessible
								  ? resolveArgs.ResolvingPath
								  : ownerUI._InputtedText;

				ownerUI.PostCommitInputs(errorPath, resolveArgs.Result,
										resolveArgs.FullFilePathList,
										resolveArgs.PathListForHistory,
										resolveArgs.ResolvedPIDL,
										resolveArgs.ResolvedFilterSpec);
			}
		}

		private void PostCommitInputs(string inputedText, EPathNameResult res,
								  List<string> fullFilePathList, List<string> fullFilePathHistoryList,
								  IntPtr pidlResolved, string filterSpec)
		{
			// Controls are re-enabled first so that every later return, including the overwrite
			// prompt, leaves the dialog usable.
			EnableControls();

			//Free the parser once resolving is done or canceled.
			FileDialogData.PathResolverMgr?.SetResolver(FileDialogPathResolverMgr.ESolverType.FileDialogUI, null);

			if (fullFilePathList.Any())
			{
				if (!FileDialogData.IsOpenFileDialog &&
					res == EPathNameResult.FileAlreadyExists)
				{
					//Get first param as display param is enough.
					string filenameOnly = System.IO.Path.GetFileName(fullFilePathList[0]);
					if (MessageBoxResult.No == FileDialogErrorHandler.MessageBox(this, Title, EPathNameResult.FileAlreadyExists, new string[] { filenameOnly }))
					{
						return;
					}
				}

				FileDialogData.SelectedFiles = fullFilePathList.ToArray();
				FileDialogData.LogFileNameHistory(fullFilePathHistoryList.ToArray());

				if (OnFileNameOK() == 0)
				{
					DialogResult = true;
				}
				return;
			}

			if (pidlResolved != IntPtr.Zero)
			{
				//Do navigate explicitly after parsing completed.
				_ExplorerBrowserHost?.NavigateTo(pidlResolved);
				// This method owns the resolved PIDL and frees it right after navigating. The PIDL
				// must not be used after this call.
				NativeMethods.CoTaskMemFree(pidlResolved);

				FileDialogData.FileNameBox.Value = string.Empty;
			}

			if (!string.IsNullOrEmpty(filterSpec))
			{
				string[] arrays = FileDialogUtil.GetFilterSpec(filterSpec);
				FileDialogData.Filter.SetFilterSpec(arrays);
				// Input that resolved to a wildcard pattern becomes the view filter and stays in
				// the name box.
				FileDialogData.FileNameBox.Value = filterSpec;
				FileNameComboBox.SelectAll(); //Let box get focus explicitly
			}

			// If some thing wrong with the input, let user know.
			if (res != 0)
			{
				FileDialogErrorHandler.MessageBox(this, Title, res, new string[] { inputedText });
			}
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			ApplyInputs();
		}

		internal void ApplyInputs()
		{
			// Set all controls disabled while processing input done or canceled.
			DisableControls();

			//Cancel to make sure former parser and all its resolver are freed initilized before parsing further.
			FileDialogData.PathResolverMgr?.CancelAll();

			if (FileDialogData.SelectedItems.Any())
			{
				OnCommitSelection();

				//Enable to control when parsing completed immediately.
				EnableControls();
			}
			else
			{
				string inputedText = FileDialogData.FileNameBox.Value;
				CommitInputs(inputedText);
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			CancelWindow();
		}

		private void CancelWindow()
		{
			// A non-empty list means a resolve is still pending. In that state, Cancel or Escape
			// aborts the parse instead of closing the dialog.
			if (_ControlsDisabledForResolving != null &&
			   _ControlsDisabledForResolving.Any()) //Assume still parsing
			{
				FileDialogData.PathResolverMgr.CancelAll();
				EnableControls();

				//Set focus explicitly once canceled after starting parsing.
				FileNameComboBox.SelectAll();
			}
			else if (FileDialogSearchBarUC.IsKeyboardFocusWithin)
			{
				//EXTDP-2000: Avoid the keyboard focus switched to CancelBtn unexpectedly when ESC pressed if search bar is activated.
				Keyboard.Focus(_ExplorerBrowserHostContainer.Child);
			}
			else
			{
				DialogResult = false;
			}
		}
		#endregion
		#region "Window events handling"
		#region "Settings of projection"

		private void Window_Closed(object sender, System.EventArgs e)
		{
			// Free the path resolver manager once file dialog closed directly.
			FileDialogData.PathResolverMgr?.CancelAll();

			_PresetTask = null;

			_DestructUIBridge();

			_ChangeDetector?.Stop();
			_ChangeDetector?.Dispose();
			_ChangeDetector = null;

			// This assumes Window_Loaded created the host. If the window closes before load,
			// _ExplorerBrowserHost is still null here.
			_ExplorerBrowserHost.Dispose();
			_ExplorerBrowserHost = null;

			FileDlgTheme.Reset();

			FileDialogMgr.Get().RemoveFileDialgUI(FileDialogData.FileDialogInterface);
		}

		private void _SaveSettings()
		{
			FileDialogPresetter presetter = new FileDialogPresetter();
			presetter.SyncFromDialog(this);
			// The write is waited on synchronously because this runs in Closing and the settings
			// must be on disk before the window goes away.
			presetter.WriteSettingsAsync(FileDialogData.PresettingsFolder).Wait();
		}
		#endregion
		//
		// Got from WinExplorerBrowser control once the command dialog showing after evaluating CommDlgBrowser interfaces.
		//
		internal void OnChangeSelection(SelectionItem[] selectedItems)
		{
			FileDialogData.SelectedItems = selectedItems;

			string strSelected = FileDialogUtil.GetDisplayStrForSelectedFiles(selectedItems);
			if (!string.IsNullOrEmpty(strSelected))
			{
				FileDialogData.FileNameBox.Value = strSelected;
			}

			// Enable file name change detector to cover the case that name text box is cleared
			// when the selection in the view of file dialog is changed, but the file name is not reset.
			EnableChangeDetector(TypeToDetect.eDetectFileNameChange);
		}

		/// <summary>
		/// Update the address box and detectors for the navigated shell folder.
		/// </summary>
		/// <param name="navResult">Result of the navigation</param>
		internal void OnSetCurrentShellFolder(NavigationResult navResult)
		{
			// Navigation clears the selection, so a later OK parses the name box text instead of a
			// stale selection.
			FileDialogData.SelectedItems = new SelectionItem[0]; // Clear the flag for sure even if view is a folder.

			FileDialogData.AddressHandler.LogNavigation(navResult);

			// The comparison ignores case, so a navigation that only changes letter case does not
			// count as a folder change.
			bool folderChanged = string.Compare(FileDialogData.AddressHandler.AddressBox.Value,
												FileDialogData.AddressHandler.CurrentDirectory, true) != 0;

			//update text here so as to whether address bar differs from file location
			FileDialogData.AddressHandler.AddressBox.Value = FileDialogData.AddressHandler.CurrentDirectory;

			FileDialogData.AddressHandler.IsInputingAddress = false;

			//set search condition detector
			_ChangeDetector?.SetSearchCondition(navResult.SearchCondition);

			//Clear the searching info if navigation result doesn't contain
			if (string.IsNullOrEmpty(navResult.SearchCondition))
			{
				FileDialogData.SearchConditionText = string.Empty;
				// The warning type is only updated when there is no search condition. A navigation
				// that is a search keeps the banner it already shows.
				FileDialogData.InPlaceWarningType = (FileDialogInPlaceWarningType)navResult.WarningType;
			}

			if (folderChanged)
			{
				OnFolderChange();
			}

			_ExplorerBrowserHost?.ExpandSelectedNode(FileDialogData.AddressHandler.CurrentDirectory);
		}

		private void NavigationHistoryBtn_OpenMenu(object sender, RoutedEventArgs e)
		{
			FileDialogData.NavigationHistoryMenuOpenCmd.Execute(e);
			e.Handled = true;
		}

		internal void AddExtensionControl(UIMItem control)
		{
			if (ActionsTooBar.DataContext is UIMToolBar actionCat)
			{
				actionCat.Items.Add(control);
			}
		}

		//
		// Get toobar display control
		//
		internal UIMItem GetToolBarItem(string id)
		{
			if (ActionsTooBar.DataContext is UIMToolBar actionCat)
			{
				UIMItem item = actionCat.Items[id];
				if (item != null)
				{
					return item;
				}
			}

			if (FlagsTooBar.DataContext is UIMToolBar flagsCat)
			{
				UIMItem item = flagsCat.Items[id];
				if (item != null)
				{
					return item;
				}
			}

			return null;
		}

		internal void GetOptionsDataForUI(int optionCtrlId)
		{
			FileDialogOptionsUC?.OptionsUCVM?.GetOptionsDataForUI(optionCtrlId);
		}

		internal void OnCancelDialog()
		{
			DialogResult = false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				CancelWindow();
			}
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.F4)
			{
				// F4 is intercepted during preview so it toggles the address drop-down from
				// anywhere in the window, not only when the box has focus.
				FileDialogData.AddressHandler.AddressBox.IsDropDownOpen = !FileDialogData.AddressHandler.AddressBox.IsDropDownOpen;
				//Reset caret to the end of textbox
				AddressComboBox.SetTextCaret(-1);
				e.Handled = true;
			}
			else if (e.Key == Key.F1)
			{
				FileDialogTerm.Instance.ClickedButton(FileDialogData.FileDialogInterface, 0, 2, out BinaryReader selResult);
				e.Handled = true;
			}
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			_HideAutoCompleteWnd();
		}

		protected override void OnContentRendered(EventArgs e)
		{
			_ExplorerBrowserHost?.UpdateHelpButtonCoverBackground();
			OnInitialized();
		}
		#endregion
		#region "Control"
		private void DisableControls()
		{
			_ExplorerBrowserHost?.EnableWindowCore(false);

			_ControlsDisabledForResolving = new List<System.Windows.Controls.Control>();
			DisableVisualTree(this, ref _ControlsDisabledForResolving);

			CancelBtn.IsEnabled = true;
		}

		private void DisableVisualTree(DependencyObject parent,
									   ref List<System.Windows.Controls.Control> changedControls)
		{
			if (parent == null)
				return;

			// The recursion goes into the children of controls that were already disabled. Those
			// inner controls are recorded too if they still report as enabled.
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				if (child is System.Windows.Controls.Control control &&
					control.IsEnabled)
				{
					control.IsEnabled = false;
					changedControls.Add(control);
				}

				DisableVisualTree(child, ref changedControls);
			};
		}

		private void EnableControls()
		{
			if (_ControlsDisabledForResolving == null)
				return;

			foreach (System.Windows.Controls.Control control in _ControlsDisabledForResolving)
			{
				control.IsEnabled = true;
			}

			// The list is cleared, not nulled, and CancelWindow relies on that. An empty list
			// means no resolve is pending.
			_ControlsDisabledForResolving.Clear();
			_ExplorerBrowserHost?.EnableWindowCore(true);
		}

		private void SetAddressBreadcrumb()
		{
			TextBox textBox = AddressComboBox.GetComboBoxTextEditor();
			// The breadcrumb is lined up with the combo's text editor and then follows its width.
			// This requires the template to be applied, which is true after Loaded.
			Point transformedPoint = textBox.TransformToAncestor(AddressComboBox).Transform(new Point(0, 0));
			AddressBreadCrumbUC.Margin = new Thickness(transformedPoint.X, 0, 0, 0);

			Binding breadCrumbWidthBinding = new Binding("ActualWidth")
			{
				Source = textBox
			};
			AddressBreadCrumbUC.SetBinding(FrameworkElement.WidthProperty, breadCrumbWidthBinding);
		}

		private void SetTextBoxContextMenu(SelectorControl control)
		{
			TextBox textBox = control.GetComboBoxTextEditor();
			if (textBox != null)
			{
				textBox.ContextMenu = FileDialog.FileDialogResources.GetResourceContextMenu("TextBoxDefCtxMenu");
			}
		}

		private void MoreInfoTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Changes that already match the bound index are ignored. This avoids feedback from
			// SwitchSelectedTabItem writing SelectedTabItemIndex.
			if (sender is TabControl control && control.SelectedIndex != FileDialogData.SelectedTabItemIndex)
			{
				FileDialogData.LastSelectedTabItemIndex = control.SelectedIndex;
				FileDialogData.SelectedTabItemIndex = control.SelectedIndex;
			}
		}

		internal void SwitchSelectedTabItem()
		{
			//Check items count first.
			int iTabItemCodesCount = MoreInfoTabControl?.Items?.Count ?? 0;
			if (iTabItemCodesCount < 1)
				return;

			//keep the old selected item index in case visibility of items are changing.
			int iOldSelectedItemIndex = FileDialogData.LastSelectedTabItemIndex;
			if (iOldSelectedItemIndex >= iTabItemCodesCount)
				return;

			//It is valid to keep the same selected item.
			if (MoreInfoTabControl.Items[iOldSelectedItemIndex] is TabItem oldSelectedItem &&
				oldSelectedItem.Visibility == Visibility)
			{
				FileDialogData.SelectedTabItemIndex = iOldSelectedItemIndex;
				return;
			}

			//Otherwise swith to a visible one instead.
			for (int i = 0; i < iTabItemCodesCount; i++)
			{
				if (i == iOldSelectedItemIndex)
					continue;

				if (MoreInfoTabControl.Items[i] is TabItem tabItem &&
				   tabItem.Visibility == Visibility)
				{
					FileDialogData.SelectedTabItemIndex = i;
					break;
				}
			}
		}
		#endregion
		#region "Warning banner"

		private void FileDialogSearchBarUC_InputChanged(object sender, System.EventArgs e)
		{
			EnableChangeDetector(TypeToDetect.eDetectSearchConditionTextChange);

			// Only a real text edit sets the counter to 1. Pressing Enter again on the same text
			// sets it to 0 so the search is retried.
			if (e as System.Windows.Controls.TextChangedEventArgs != null) //Reset counter only when string changed for different situations.
			{
				_ChangeDetector?.ResetCounter(TypeToDetect.eDetectSearchConditionTextChange, 1);
			}
			else //Normal case, text no change but keep attempting to search by pressing ENTER multiple times
			{
				_ChangeDetector?.ResetCounter(TypeToDetect.eDetectSearchConditionTextChange, 0);
			}
		}

		internal void RetrySearch()
		{
			//Clear the previous search condition cache so as to search again.
			_ChangeDetector?.SetSearchCondition(string.Empty);

			EnableChangeDetector(TypeToDetect.eDetectSearchConditionTextChange);
		}
		#endregion

		//
		// Customized windows UIBridge to hook up all relevant windows from interop layer.
		//
		private class _UIBridgeImpl : FileDialogUIBridge
		{
			private FileDialogUI _Owner;

			public _UIBridgeImpl(FileDialogUI owner) { _Owner = owner; }

			public void ShowErrorMessagebox(EPathNameResult res, params string[] args)
			{
				FileDialogErrorHandler.MessageBox(_Owner, _Owner.Title, res, args);
			}

			public void NavigateTo(IntPtr pidl)
			{
				_Owner._ExplorerBrowserHost?.NavigateTo(pidl);
			}
			public void RefreshShellView()
			{
				_Owner._ExplorerBrowserHost?.RefreshShellView();
			}
			public void AddressBoxSelectAll()
			{
				_Owner.AddressComboBox.SelectAll();
			}
		}
	}
}
