/*
 * Saves and restores the file dialog's window placement, theme, navigation pane type, histories,
 * column widths and last tab as an XML file in a settings folder. ReadSettingsAsync builds an
 * instance with XmlSerializer, and SyncToDialogPosition and SyncToDialogLayouts push it into a
 * dialog. SyncFromDialog copies a dialog's state into an instance, and WriteSettingsAsync
 * serializes it. Both I/O methods run on the thread pool and catch every exception, so a missing,
 * locked or malformed file leaves the caller with defaults. The public properties define the XML
 * shape, so changing them or their element names changes the file format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Inventor.Dialogs.FileDialog.Pressetter;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    #region FileDialogPresetter
    [XmlRoot(Namespace = "", ElementName = "FileDialog", IsNullable = true)]
    public sealed class FileDialogPresetter
    {
        #region internal methods
        internal Task WriteSettingsAsync(string settingsFolder)
        {
            // Overwrites FileDialogSettings.xml in settingsFolder with this instance. Failures
            // such as a missing folder are swallowed, and the task still completes normally. The
            // properties are read on the worker thread, so the instance should not be changed
            // until the task finishes.
            return Task.Run(() =>
            {
                try
                {
                    XmlSerializer ser = new XmlSerializer(typeof(FileDialogPresetter));
                    using (StreamWriter sw = new StreamWriter(_GetXMLPath(settingsFolder)))
                    {
                        ser.Serialize(sw, this);
                    }
                }
                catch (System.Exception)
                {
                    // do nothing.
                }
            });
        }
        internal static Task<FileDialogPresetter> ReadSettingsAsync(string settingsFolder)
        {
            // Yields null when the file is absent or cannot be opened or deserialized, so callers
            // need their own defaults.
            return Task.Run(() =>
            {
                try
                {
                    string xmlPath = _GetXMLPath(settingsFolder);
                    if (!File.Exists(xmlPath))
                    {
                        return null;
                    }
                    XmlSerializer ser = new XmlSerializer(typeof(FileDialogPresetter));
                    using (FileStream fs = new FileStream(xmlPath, FileMode.Open))
                    {
                        return ser.Deserialize(fs) as FileDialogPresetter;
                    }
                }
                catch (System.Exception)
                {
                }
                return null;
            });
        }

        /// <summary>
        /// Returns full path of the XML file.
        /// </summary>
        /// <param name="settingsFolder"></param>
        /// <returns></returns>
        private static string _GetXMLPath(string settingsFolder)
        {
            return Path.Combine(settingsFolder, _FileName);
        }

        /// <summary>
        /// Sync from dialog's status.
        /// </summary>
        internal void SyncFromDialog(FileDialogUI dlg)
        {
            // Uses the restore bounds when the window is minimized or maximized, so the saved size
            // is the normal one.
            System.Windows.Rect rect = _GetPersistedWindowPlacement(dlg);
            WindowInfo.Left = rect.Left;
            WindowInfo.Top = rect.Top;
            WindowInfo.Width = rect.Width;
            WindowInfo.Height = rect.Height;
            WindowInfo.WindowState = (int)dlg.WindowState;
            WindowInfo.Theme = (int)dlg.FileDlgTheme.ThemeMode;

            // Only the two known tree types are stored; any other current type leaves the
            // previously loaded value in place.
            var lastUsedTreeType = (int)dlg.FileDialogData.NavPaneContentCurrentType;
            if (lastUsedTreeType == (int)Autodesk.Inventor.Dialogs.FileDialog.Control.FileDialogNavPaneContentType.WindowsNavigationContent
                || lastUsedTreeType == (int)Autodesk.Inventor.Dialogs.FileDialog.Control.FileDialogNavPaneContentType.WorkspaceNavigationContent)
            {
                BrowserTreeInfo.LastUsedTreeType = lastUsedTreeType;
            }

            Autodesk.UIModel.UIMItemCollection items = dlg.FileDialogData.AddressHandler.AddressBox.Items;
            // Counting from 1 and breaking once count exceeds _MAX_COUNT keeps at most 30 entries:
            // after the 30th add, count reaches 31 and the loop stops. Entries are appended, so an
            // instance that already holds history grows further.
            int count = 1;

            foreach (Autodesk.UIModel.UIMItem itm in items)
            {
                AddressHistory.Add(itm.Text);
                count++;
                if (count > _MAX_COUNT)
                {
                    break;
                }
            }
            // Actual widths are saved here and later restored as star weights, not as pixels.
            FileNameBox.Width = dlg.FileNameBoxColumn.ActualWidth;
            FileExtBox.Width = dlg.FileExtBoxColumn.ActualWidth;
            count = 1;
            foreach (var itm in dlg.FileDialogData.FileNameHistory)
            {
                FileNameBox.FileNameHistory.Add(itm);
                count++;
                if (count > _MAX_COUNT)
                {
                    break;
                }
            }
            count = 1;
            // The recent-folder cap comes from the dialog and is saved with the list. Because the
            // check runs after each add, a cap of 0 or less still stores one entry.
            RecentFolders.MaxCount = dlg.FileDialogData.MaxCountOfRecentFolders;
            foreach (var item in dlg.FileDialogData.RecentFolders)
            {
                RecentFolders.Items.Add(new Pressetter.RecentFolders.RecentFolder() { Path = item.Item1, Name = item.Item2 });
                count++;
                if (count > RecentFolders.MaxCount)
                {
                    break;
                }
            }
            PreviewThumbnailPanel.Width = dlg.ThumbnailColumn.ActualWidth;
            LastTabItem = dlg.FileDialogData.LastSelectedTabItemIndex;
        }

        /// <summary>
        /// Sync to dialog's status. position, size, theme
        /// </summary>
        internal void SyncToDialogPosition(FileDialogUI dlg)
        {
            // Moves the saved top-left corner into view before it is applied; the saved width and
            // height are not changed.
            _EnsureRectVisible(WindowInfo);
            
            // Resotre state is required before setting width and height.
            dlg.WindowState = System.Windows.WindowState.Normal;
            dlg.Width = WindowInfo.Width;
            dlg.Height = WindowInfo.Height;

            // Must be set after restoring the state. 
            dlg.Top = WindowInfo.Top;
            dlg.Left = WindowInfo.Left;
            dlg.FileDlgTheme.ThemeMode = (FileDialogThemeMode)WindowInfo.Theme;

            // It's ok to set as Maximize after the above initializations completed.
            if (WindowInfo.WindowState == (int)System.Windows.WindowState.Maximized)
            {
                dlg.WindowState = System.Windows.WindowState.Maximized;
            }
        }

        /// <summary>
        /// Sync to dialog's status. layouts, controls
        /// </summary>
        internal void SyncToDialogLayouts(FileDialogUI dlg)
        {
            // 表示モード
            if (dlg.FileDialogData.IsNavPaneContentTypeSwitchable == true)
            {
                // The dialog's default type wins when it names one of the two trees. Otherwise the
                // saved type is used if it is valid, and any other value leaves the current type
                // alone.
                switch (dlg.FileDialogData.NavPaneContentDefaultType)
                {
                    case Control.FileDialogNavPaneContentType.WindowsNavigationContent:
                    case Control.FileDialogNavPaneContentType.WorkspaceNavigationContent:
                        dlg.FileDialogData.NavPaneContentCurrentType = dlg.FileDialogData.NavPaneContentDefaultType;
                        break;

                    default:
                        // 続行
                        var savedViewMode = BrowserTreeInfo.LastUsedTreeType;
                        if (savedViewMode == (int)Control.FileDialogNavPaneContentType.WindowsNavigationContent
                            || savedViewMode == (int)Control.FileDialogNavPaneContentType.WorkspaceNavigationContent)
                        {
                            dlg.FileDialogData.NavPaneContentCurrentType = (Control.FileDialogNavPaneContentType)savedViewMode;
                        }
                        break;
                }
            }


            // アドレスボックス
            foreach (var entry in AddressHistory)
            {
                // AddTail appends, so loaded entries follow any already in the box, in their saved
                // order.
                dlg.FileDialogData.AddressHandler.AddressBox.AddTail(entry);
            }


            //ファイル名ボックス
            if (FileNameBox.Width > 0)
            {
                dlg.FileNameBoxColumn.Width = new System.Windows.GridLength(FileNameBox.Width, System.Windows.GridUnitType.Star);
            }
            if (FileExtBox.Width > 0)
            {
                dlg.FileExtBoxColumn.Width = new System.Windows.GridLength(FileExtBox.Width, System.Windows.GridUnitType.Star);
            }
            List<string> list = dlg.FileDialogData.FileNameHistory;

            foreach (var entry in FileNameBox.FileNameHistory)
            {
                // Adds directly to the dialog's own list object.
                list.Add(entry);
            }


            //最近使ったフォルダー
            dlg.FileDialogData.MaxCountOfRecentFolders = RecentFolders.MaxCount;
            foreach (var item in RecentFolders.Items)
            {
                // Entries without a path are skipped, because a deserialized item can lack one.
                if (!String.IsNullOrEmpty(item.Path))
                {
                    dlg.FileDialogData.RecentFolders.Add((item.Path, item.Name));
                }
            }


            // サムネイルパネル
            if (PreviewThumbnailPanel.Width > 0)
            {
                // Unlike the name and extension columns, the thumbnail column is restored in
                // pixels.
                dlg.ThumbnailColumn.Width = new System.Windows.GridLength(PreviewThumbnailPanel.Width);
            }


            dlg.FileDialogData.LastSelectedTabItemIndex = LastTabItem;
        }
        #endregion

        #region Private helpers

        /// <summary>
        /// if normal, returns the current WPF window area. 
        /// otherwise, returns the restore bounds.
        /// </summary>
        private static System.Windows.Rect _GetPersistedWindowPlacement(System.Windows.Window dlg)
        {
            if (dlg.WindowState == System.Windows.WindowState.Normal)
            {
                return new System.Windows.Rect(dlg.Left, dlg.Top, dlg.ActualWidth, dlg.ActualHeight);
            }
            
            // RestoreBounds is empty when no normal bounds are known, and then the current
            // position and size are used.
            System.Windows.Rect rect = dlg.RestoreBounds;
            if (!rect.IsEmpty)
            {
                return rect;
            }

            return new System.Windows.Rect(dlg.Left, dlg.Top, dlg.ActualWidth, dlg.ActualHeight);
        }

        private static void _EnsureRectVisible(DialogWindow wndInfo)
        {
            // Coordinates are truncated to whole numbers and converted to device pixels, the
            // rectangle is passed to IPC.Utility.EnsureRectVisible, and only the returned corner
            // is converted back.
            IPC.Utility.InterOper.WPFPointToGDIPoint(new System.Windows.Point((Int32)wndInfo.Left, (Int32)wndInfo.Top), out int left, out int top);
            IPC.Utility.InterOper.WPFSizeToGDISize(new System.Windows.Size((Int32)wndInfo.Width, (Int32)wndInfo.Height), out uint width, out uint height);
            System.Drawing.Rectangle outRect = IPC.Utility.EnsureRectVisible(new System.Drawing.Rectangle(left, top, (Int32)width, (Int32)height));
            System.Windows.Point p = IPC.Utility.InterOper.GDIPointToWPFPoint(outRect.Left, outRect.Top);
            wndInfo.Left = p.X;
            wndInfo.Top = p.Y;
        }

        #endregion

        #region public properties

        /// <summary>
        /// The getter builds a fresh XML comment each time, so every saved file carries the notice.
        /// The empty setter makes deserialization discard it.
        /// </summary>
        [XmlAnyElement("DialogWindowComment")]
        public XmlComment DialogWindowComment
        {
            get
            {
                var doc = new XmlDocument();
                return doc.CreateComment("The schema of this file is subject to change without notice and is not guaranteed to remain the same from one release to the next");
            }
            set
            {
            }
        }

        /// <summary>
        /// Likewise writes a comment into the file that explains the stored tree type values.
        /// </summary>
        [XmlAnyElement("BrowserTreeComment")]
        public XmlComment BrowserTreeComment
        {
            get
            {
                var doc = new XmlDocument();
                return doc.CreateComment("LastUsedTreeType: 1 = Inventor Workspace Tree, 2 = Windows Folder Navigation");
            }
            set
            {
            }
        }

        [XmlElement(ElementName = "LastTabItem")]
        public int LastTabItem
        {
            get;
            set;
        }

        [XmlElement(ElementName = "DialogWindow")]
        public DialogWindow WindowInfo
        {
            get;
            set;
        } = new DialogWindow();

        [XmlElement(ElementName = "BrowserTree")]
        public BrowserTree BrowserTreeInfo
        {
            get;
            set;
        } = new BrowserTree();

        [XmlArray("AddressHistory")]
        [XmlArrayItem("Path")]
        public List<string> AddressHistory
        {
            get;
            set;
        } = new List<string>();

        [XmlElement(ElementName = "FileNameBox")]
        public FileNameBox FileNameBox
        {
            get;
            set;
        } = new FileNameBox();

        [XmlElement(ElementName = "FileExtBox")]
        public FileExtBox FileExtBox
        {
            get;
            set;
        } = new FileExtBox();

        [XmlElement(ElementName = "RecentFolders")]
        public RecentFolders RecentFolders
        {
            get;
            set;
        } = new RecentFolders();

        [XmlElement(ElementName = "PreviewThumbnailPanel")]
        public PreviewThumbnailPanel PreviewThumbnailPanel
        {
            get;
            set;
        } = new PreviewThumbnailPanel();
        #endregion

        #region private local variables
        /// <summary>
        /// Caps the address and file-name histories; recent folders use their own saved MaxCount.
        /// </summary>
        private const Int32 _MAX_COUNT = 30;
        private const String _FileName = "FileDialogSettings.xml";
        #endregion
    }
    #endregion FileDialogPresetter
}
