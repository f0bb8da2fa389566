using Autodesk.Internal.Windows;
using Autodesk.UiaSupport;
using Autodesk.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Autodesk.Inventor.InvAIRLookResources;
using System.Windows.Media;
using Autodesk.Inventor.InvAIRLookResources.Util;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Inventor.Util;
using Autodesk.Inventor.InvAIRLookContent.Doc;

namespace Autodesk.Inventor.InvAIRLookContent.AppMenu {
  /// <summary>
  /// FileBrowser
  /// </summary>
  public class AppFileBrowser {

    //command "FileNew"
    private const string k_FileNewUID = "AppFileNewCmd";

    /// <summary>
    /// Cached from the buttons at the end of Initialize so a list button hidden by
    /// UpdateAppMenuDocListControls (text and image cleared) can get its label and icon back when
    /// shown again.
    /// </summary>
    private static string m_strRecentDocuments;
    private static string m_strOpenDocuments;
    private static System.Windows.Media.ImageSource m_imageRecentDocuments;
    private static System.Windows.Media.ImageSource m_imageOpenDocuments;

    //The local handle to the concrete path for the FileMenu content file.
    private static string mAppMenuPath = "/InvAIRLookContent;component/Resources/Menu/AppMenu.xaml";
    //The reference of applicationMenu's menuContent.
    private static MenuContent mMenuContent = null;
    //The local field to store the command target for applicationMenu.
    private static AppMenuCommandTarget mCmdTarget = null;
    //The local field to store FileNew commandItems.
    private static ApplicationMenuItem[] mFileNewItems = null;

    //Command InternalGenericCommandHandler. To overrride GenericCommand.Executed event in UIA.
    private static System.Windows.Input.ExecutedRoutedEventHandler mInternalGenericCommandHandler = null;
    /// <summary>
    /// Raised after the recent, open and drawing-format lists are rebuilt but before command states
    /// and tooltips are refreshed, so handlers can change items and still have their states
    /// evaluated.
    /// </summary>
    public static event EventHandler<EventArgs> AppMenuOpening;
    public static event EventHandler<EventArgs> AppMenuClosing;
    public static string SubId { get; set; } = null;

    /// <summary>
    /// Builds a new collection on each get holding the same item objects; returns null until
    /// mFileNewItems has been assigned. Every element must be an InvApplicationMenuItem or the
    /// foreach cast throws.
    /// </summary>
    public static RibbonItemCollection FileNewItems {
      get {
        if (mFileNewItems == null) {
          return null;
        }

        RibbonItemCollection items = new RibbonItemCollection();
        foreach (Autodesk.Inventor.InvAIRLookResources.InvApplicationMenuItem item in mFileNewItems) {
          items.Add(item);
        }

        return items;
      }
    }

    private static IRibbonMessages RibbonMessageHandler {
      get {
        return ContentUtil.RibbonMessageHandler;
      }
    }

    /// <summary>
    /// Subscribes once per type load; the handler reloads images from mMenuContent, so a color
    /// change before Initialize has loaded the content would dereference null.
    /// </summary>
    static AppFileBrowser() {
      CommonPage.SysIconColorChanged += OnSysIconColorChanged;
    }

    /// <summary>
    /// Initialize the appmenu description in the applicationMenu. Links all the commands, and sets some basic parameters.
    /// </summary>
    internal static void Initialize() {
      //Register the "Opening" and "Closing" event.
      ComponentManager.ApplicationMenu.Opening += ApplicationMenu_Opening;
      // Closing persists the pinned recent documents, so it must stay registered for pins to
      // survive between sessions.
      ComponentManager.ApplicationMenu.Closing += ApplicationMenu_Closing;
      
       //Set the documents' group method 
      ComponentManager.ApplicationMenu.DocumentGroupByItems = DocumentGroupByItems.GroupByDate;
      
      //Set ComandHandler
      mCmdTarget = new AppMenuCommandTarget();
      ComponentManager.ApplicationMenu.CommandHandler = mCmdTarget;

      //Load the ApplicationMenu content
      if (mMenuContent == null) {
        // Content is loaded only once per process; a repeated Initialize only resets the command
        // target and recaptures the labels. If loading fails, mMenuContent stays null and null is
        // assigned as menu content.
        LoadStaticMenuContent();
        ComponentManager.ApplicationMenu.MenuContent = mMenuContent;

        //Initial Menu Icons
        SetupMenuIcons(ComponentManager.ApplicationMenu);

        //Initial Fixed buttons
        SetupFixedButtons(ComponentManager.ApplicationMenu);

        //Initial FileNew items
        SetupFileNewItems(ComponentManager.ApplicationMenu);

        //Initial Menu Search
        SetupMenuSearch(ComponentManager.ApplicationMenu);
      }

      //save the labels;
      m_strRecentDocuments = ComponentManager.ApplicationMenu.RecentDocumentsButton.Text;
      // Read after the content is set, so the labels come from the loaded menu rather than any
      // earlier state.
      m_strOpenDocuments = ComponentManager.ApplicationMenu.OpenDocumentsButton.Text;
      m_imageRecentDocuments = ComponentManager.ApplicationMenu.RecentDocumentsButton.Image;
      m_imageOpenDocuments = ComponentManager.ApplicationMenu.OpenDocumentsButton.Image;

    }

    private static void ReloadImages() {
      InvFlowRibbonUtil.ReLoadButtonImages(mMenuContent.Items);
    }

    /// <summary>
    /// Loads appmenu's xaml into controls object for future use
    /// </summary>
    /// <returns>true if success, false otherwise</returns>
    private static bool LoadStaticMenuContent() {
      // Idempotent: later calls keep the first loaded instance, including the edition filtering
      // already applied to it.
      if (mMenuContent != null) {
        return true;
      }

      object content = null;
      try {
        content = Application.LoadComponent(new Uri(mAppMenuPath, UriKind.Relative));
      } catch (UriFormatException) {
        // Every load failure is reported as false instead of thrown; the caller ignores the return
        // value.
        return false;
      } catch (ArgumentNullException) {
        return false;
      } catch (ArgumentException) {
        return false;
      } catch (Exception) {
        return false;
      }

      if (content is MenuContent menuContent) {
        mMenuContent = content as MenuContent;

        /// remove the tools that are not in current edition
        InvEditions.RemoveNonEditionItems(mMenuContent.Items);
        return true;
      }
      return false;
    }
    

    /// <summary>
    /// Set fixed controls
    /// </summary>
    /// <param name="menu"></param>
    private static void SetupFixedButtons(ApplicationMenu menu) {
      
      //Set AppApplicationOptionsCmd
      menu.OptionsButton.Id = "AppApplicationOptionsCmd";

      //Set application name
      menu.ExitButton.Text = ResourceModules.StringResources["ExitInventor"].ToString() + " " + Autodesk.Inventor.Util.InvUtil.GetProductNameWithEdition();

      //Set AppExitCmd
      menu.ExitButton.Id = "AppExitCmd";
    }

    /// <summary>
    /// Setup the menu icons
    /// </summary>
    /// <param name="menu"></param>
    private static void SetupMenuIcons(ApplicationMenu menu) {
      if (menu == null) {
        return;
      }

      // Only two levels get icons: top items and their direct children; children with an empty Id
      // are skipped.
      foreach (var item in menu.MenuContent.Items) {
        if (item == null) {
          continue;
        }

        SetupMenuIcon(item);

        var menuItem = item as ApplicationMenuItem;
        if (menuItem != null && menuItem.HasItems) {
          foreach (var subItem in menuItem.Items) {
            if (!string.IsNullOrEmpty(subItem.Id)) {
              SetupMenuIcon(subItem);
            }
          }
        }
      }
    }
    /// <summary>
    /// An explicit image id takes priority over the item Id; items with neither keep whatever image
    /// they already have.
    /// </summary>
    private static void SetupMenuIcon(RibbonItem item) {
      var invMenuItem = item as InvApplicationMenuItem;
      if (invMenuItem != null) {
        var imageId = InvControls.GetImageId(invMenuItem);
        if (!string.IsNullOrEmpty(imageId)) {
          invMenuItem.LargeImage = InvFlowRibbonUtil.Image(InvFlowRibbonUtil.BuildFileIconName(imageId, true, false));
          invMenuItem.Image = InvFlowRibbonUtil.Image(InvFlowRibbonUtil.BuildFileIconName(imageId, false, false));
          return;
        }
      }

      if (!string.IsNullOrEmpty(item.Id)) {
        item.LargeImage = InvFlowRibbonUtil.Image(item, true);
        item.Image = InvFlowRibbonUtil.Image(item, false);
      }
    }

    /// <summary>
    /// Returns commands corresponding to ipt|iam|ipn|idw|ipd|dwg|frm|ipf|iv|dwf|iges|igs|sat|dxf|stp|stl|pdf
    /// </summary>
    /// <returns></returns>
    private static ApplicationMenuItem _BuildMenuItem(string typeKey, string text, string uid, IntPtr hIcon, IntPtr hLargeIcon) {
      var item = new InvApplicationMenuItem { TypeKey = typeKey };
      InvFlowRibbonUtil.InitializeFileNewItem(item, typeKey, text, uid, hIcon, hLargeIcon);
      return item;
    }

    /// <summary>
    /// Setup the MRU buttons in app menu.
    /// </summary>
    /// <param name="menu">The app menu.</param>
    private static void SetupRecentDocuments(ApplicationMenu menu) {
      // Rebuilt from the host on every opening, so pins toggled in the list matter only once
      // written back on closing.
      menu.MenuContent.RecentDocuments.Clear();

      if (RibbonMessageHandler != null) {
        bool displayExt = RibbonMessageHandler.DoesWindowsExplorerShowExtension();
        string[] mruFile;
        string[] pinkedMRUFile;
        RibbonMessageHandler.MRUFiles(out mruFile, out pinkedMRUFile);
        if (mruFile != null) {
          foreach (string s in mruFile) {
            if (s == null || s.Length <= 0) {
              continue;
            }
            InvDocumentItem documentItem = new InvDocumentItem(s, displayExt);
            // Pinned state is matched by exact, case-sensitive path; closing writes FullName plus
            // LODName back, so both sides must keep the same format.
            documentItem.IsPinned = pinkedMRUFile != null && pinkedMRUFile.Contains(s);
            menu.MenuContent.RecentDocuments.Add(documentItem);

          }
        }
      }

    }

    /// <summary>
    /// Update AppMenu DocList button visibility
    /// </summary>
    /// <param name="listType"></param>
    public static void UpdateAppMenuDocListControls(DocumentListType listType, bool bDisplay) {
      // Hiding one list switches the menu to the other list type, so a list that stays visible is
      // the one shown.
      ApplicationMenu applicationMenu = ComponentManager.ApplicationMenu;

      if (listType == DocumentListType.RecentDocs) {
        RibbonCommandItem item = applicationMenu.RecentDocumentsButton;
        item.IsVisible = bDisplay;
        if (bDisplay) {
          applicationMenu.DocumentListType = DocumentListType.RecentDocs;
          item.Text = m_strRecentDocuments;
          item.Image = m_imageRecentDocuments;
        } else {
          applicationMenu.DocumentListType = DocumentListType.OpenDocs;
          item.Text = string.Empty;
          item.Image = null;
        }
      } else if (listType == DocumentListType.OpenDocs) {
        RibbonCommandItem item = applicationMenu.OpenDocumentsButton;
        item.IsVisible = bDisplay;
        if (bDisplay) {
          applicationMenu.DocumentListType = DocumentListType.OpenDocs;
          item.Text = m_strOpenDocuments;
          item.Image = m_imageOpenDocuments;
        } else {
          applicationMenu.DocumentListType = DocumentListType.RecentDocs;
          item.Text = string.Empty;
          item.Image = null;
        }
      }

      // The group-by and view buttons stay shown while at least one list button is visible and
      // hide only when both are hidden.
      if (applicationMenu.RecentDocumentsButton.IsVisible || applicationMenu.OpenDocumentsButton.IsVisible) {
        applicationMenu.IsDocumentGroupByButtonVisible = true;
        applicationMenu.IsDocumentViewButtonVisible = true;
      } else if (!applicationMenu.RecentDocumentsButton.IsVisible && !applicationMenu.OpenDocumentsButton.IsVisible) {
        applicationMenu.IsDocumentGroupByButtonVisible = false;
        applicationMenu.IsDocumentViewButtonVisible = false;
      }
    }

    /// <summary>
    /// Find a menu item by its command name
    /// </summary>
    /// <param name="interalName"></param>
    /// <returns></returns>
    public static RibbonItem FindAppMenuItem(string interalName) {
      return FindAppMenuItem(ComponentManager.ApplicationMenu.MenuContent.Items, interalName);
    }

    /// <summary>
    /// Depth-first: a matching descendant is returned before its parent even when the parent's Id
    /// also matches. Separators are skipped because they carry no command Id.
    /// </summary>
    private static RibbonItem FindAppMenuItem(RibbonItemCollection items, string interalName) {
      foreach (var item in items) {
        if (item is RibbonSeparator) {
          continue;
        }

        var menuItem = item as ApplicationMenuItem;
        if (menuItem!=null && menuItem.HasItems) {
          var subItem = FindAppMenuItem(menuItem.Items, interalName);
          if (subItem != null) {
            return subItem;
          }
        }

        if (string.Equals(interalName, item.Id, StringComparison.CurrentCultureIgnoreCase)) {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// Setup the Open document for app menu.
    /// </summary>
    /// <param name="menu"></param>
    private static void SetupOpenDocument(ApplicationMenu menu) {
      menu.MenuContent.OpenDocuments.Clear();
      IEnumerable<MDIWindowInfo> openWindows = DocWindowsManager.Instance.InvOpenWindowsSupplierInterface.GetOpenWindows(DocTypeEnum.AppHome);
      if (openWindows != null) {
        foreach (MDIWindowInfo window in openWindows) {
          menu.MenuContent.OpenDocuments.Add(new InvWindowItem(window));
        }
      }
    }

    /// <summary>
    /// Setup the File New items for app menu.
    /// </summary>
    /// <param name="menu"></param>
    private static void SetupFileNewItems(ApplicationMenu menu) {
      // Needs the cached File New items and loaded content; with either missing nothing is added.
      if (mFileNewItems == null || menu.MenuContent == null) {
        return;
      }

      RibbonItem fileNew = null;
      // If no item matches, fileNew is left as the last item, so the type check below still
      // decides; a last item that is a RibbonMenuItem would get the entries.
      for (int i = 0; i < menu.MenuContent.Items.Count; i++) {
        fileNew = menu.MenuContent.Items[i];
        if (string.Equals(fileNew.Id, k_FileNewUID, StringComparison.CurrentCultureIgnoreCase)) {
          break;
        }
      }

      if (fileNew == null || !(fileNew is RibbonMenuItem)) {
        return;
      }
      RibbonMenuItem menuItem = fileNew as RibbonMenuItem;

      foreach (ApplicationMenuItem item in mFileNewItems) {
        menuItem.Items.Add(item);
      }     
    }

    /// <summary>
    /// Generate sub items for dwg/idw file new
    /// This is called in Host side
    /// </summary>
    public static void SetupDrawingSheetFormatNewItems(IEnumerable<RibbonItem> fileNewItems) {
      // Runs on every opening, so the owner's children are cleared first to avoid duplicated
      // formats.
      if (fileNewItems == null) {
        return;
      }

      ApplicationMenuItem ownerItem = null;
      foreach (RibbonItem item in fileNewItems) {
        InvApplicationMenuItem projItem = item as InvApplicationMenuItem;
        // Only the first dwg or idw item gets the formats, whichever comes first in the sequence.
        if (null != projItem && 
          (string.Equals(projItem.TypeKey, "dwg", StringComparison.CurrentCultureIgnoreCase) ||
          string.Equals(projItem.TypeKey, "idw", StringComparison.CurrentCultureIgnoreCase))) {
          ownerItem = projItem;
          break;
        }
      }

      if (ownerItem == null) {
        return;
      }

      //clear existing items
      if (ownerItem.Items != null) {
        ownerItem.Items.Clear();
      }

      ownerItem.IsSplit = true;

      List<string> formatNames;
      List<ulong> hBitmaps;
      // hBitmaps is indexed in step with formatNames, so the host must return at least as many
      // bitmaps as names.
      ContentUtil.RibbonTerm.GetFileNewDrawingFormats(out formatNames, out hBitmaps);
      if (formatNames == null || formatNames.Count == 0) {
        return;
      }

      int index = 0;
      foreach (string formatName in formatNames) {
        InvApplicationMenuThumbnailItem item = new InvApplicationMenuThumbnailItem {
          Text = formatName,
          Id = ownerItem.Id
        };
        
        // Every format child shares the owner's Id; the sub id set here is what the command target
        // copies into SubId to tell formats apart.
        InvControls.SetSubId(item, formatName);

        // Each bitmap handle is released right after it is converted, so a handle must not be used
        // again; a zero handle falls back to a copy of the owner's large image.
        IntPtr handle = new IntPtr((Int64)hBitmaps[index]);
        if (handle != IntPtr.Zero) {
          item.LargeImage = Autodesk.Inventor.InvAIRLookResources.Util.InvUtil.GetBitmapSourceFromHBitmap(handle);
          NativeMethods.DeleteObject(handle);
        } else {
          item.LargeImage = ownerItem.LargeImage.Clone();
        }

        ownerItem.Items.Add(item);
        index++;
      }
    }

    /// <summary>
    /// Set the app menu content to the ribbon searcher.
    /// </summary>
    /// <param name="menu"></param>
    private static void SetupMenuSearch(ApplicationMenu menu) {
      InvFlowRibbonSearcher.Inst.AppMenuContent = mMenuContent;
    }

    private static void UpdateMenuItemStates(ApplicationMenu menu) {
      if (RibbonMessageHandler == null || menu.MenuContent == null) {
        return;
      }

      var fixedItems = new RibbonItemCollection();
      fixedItems.Add(menu.OptionsButton);
      fixedItems.Add(menu.ExitButton);
      UpdateUIHelper.Instance.FindAndUpdateCmd(fixedItems, false);


      // Children are updated before the parent so subItemEnabled is known when the parent's own
      // state is set.
      foreach (var item in menu.MenuContent.Items) {
        if (item == null) {
          continue;
        }

        bool subItemEnabled = false;
        var menuItem = item as ApplicationMenuItem;
        if (menuItem != null && menuItem.HasItems) {
          UpdateUIHelper.Instance.FindAndUpdateCmd(menuItem.Items, false);
          subItemEnabled = menuItem.Items.Any(x => !string.IsNullOrEmpty(x.Id) && x.IsEnabled);

          //UpdateUIHelper treat the ApplicationMenu as a ribbon container 
          //so it automatically add separator between different tab(group) items.
          //but here item(ApplicationMenuItem) is like a ribbonpanel(group) of RibbonButton, so trim separators which was auto added.
          UpdateUIUtil.TrimSeparators(menuItem.Items);
        }

        // Items whose Id the host does not know (command id 0 or less) take their enabled state
        // from their children.
        if (!string.IsNullOrEmpty(item.Id) && RibbonMessageHandler.GetCommandId(item.Id) > 0) {
          bool checkedState = false;
          int visible = 0;
          string menuText = null;
          item.IsEnabled = RibbonMessageHandler.IsCommandEnabled(item.Id, out checkedState, out visible, out menuText);

          // Visibility -1 leaves the current visibility alone; 1 shows the item and any other
          // value hides it.
          if (visible != -1) {
            item.IsVisible = visible == 1;
          }

          // Save and Close lose their split behavior when disabled, yet stay clickable if a child
          // is enabled.
          if (IsSplitChangAble(item.Id)) {
            ((InvApplicationMenuItem)item).IsSplit = item.IsEnabled;
            //Sometimes the AppFileSaveCmd and AppFileCloseCmd buttons are disabled, 
            //but its sub items are enabled, so we must respnose to click its sub items.
            if (!item.IsEnabled) {
              item.IsEnabled = subItemEnabled;
            }
          }
        } else {
          item.IsEnabled = subItemEnabled;
        }
      }
    }

    /// <summary>
    /// Sometimes the AppFileSaveCmd and AppFileCloseCmd buttons are disabled, 
    /// but its sub items are enabled, so we must respnose to click its sub items.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private static bool IsSplitChangAble(string id) {
      // Exact, case-sensitive match, unlike the case-insensitive Id lookups used elsewhere.
      string[] ids = { "AppFileSaveCmd", "AppFileCloseCmd" };
      for (int index=ids.Length-1; index>=0; index--) {
        if (id == ids[index]) {
          return true;
        }
      }
      return false;
    }

    private static void UpdateToolTips(ApplicationMenu menu) {
      if (RibbonMessageHandler == null || menu.MenuContent == null) {
        return;
      }

      foreach (var item in menu.MenuContent.Items) {
        if (item == null) {
          continue;
        }

        // A tooltip appears only for enabled, visible items with a shortcut, with text like "Open
        // (Ctrl+O)"; children never get one.
        if (string.IsNullOrEmpty(item.Id) || !item.IsEnabled || !item.IsVisible) {
          item.IsToolTipEnabled = false;
        } else {
          string shortCut = "";
          RibbonMessageHandler.GetShortcut(item.Id, ref shortCut, true);
          if (shortCut.Length > 0) {
            item.ToolTip = item.Text + " (" + shortCut + ")";
            item.IsToolTipEnabled = true;
            var menuItem = item as ApplicationMenuItem;
            if (menuItem != null) {
              menuItem.Shortcut = shortCut;
            }
          } else {
            item.IsToolTipEnabled = false;
          }
        }

        var subItem = item as ApplicationMenuItem;
        if (subItem!=null && subItem.HasItems) {
          foreach (var child in subItem.Items) {
            child.IsToolTipEnabled = false;
          }
        }
      }
    }

    private static void ApplicationMenu_Closing(object sender, EventArgs e) {
      ApplicationMenu applicationMenu = sender as ApplicationMenu;
      if (applicationMenu == null) {
        return;
      }

      if (RibbonMessageHandler != null) {
        int pinedCount = 0;
        // Two passes: count first to size the array, then fill it. Every recent item must be a
        // DocumentItem or the cast throws.
        foreach (RibbonItem item in applicationMenu.MenuContent.RecentDocuments) {
          if (((DocumentItem)item).IsPinned) {
            pinedCount++;
          }
        }

        string[] pined = new string[pinedCount];
        pinedCount = 0;
        foreach (RibbonItem item in applicationMenu.MenuContent.RecentDocuments) {
          DocumentItem documentItem = (DocumentItem)item;
          if (documentItem.IsPinned) {
            InvDocumentItem invItem = documentItem as InvDocumentItem;
            if (invItem != null) {
              // The LOD name is appended to the path, matching how pinned files are stored.
              pined[pinedCount++] = invItem.FullName + invItem.LODName;
            } else {
              pined[pinedCount++] = documentItem.FullName;
            }
          }
        }
        RibbonMessageHandler.SetPinedMRUFiles(pined);
      }

      if (AppMenuClosing != null) {
        AppMenuClosing(sender, e);
      }
    }

    private static void ApplicationMenu_Opening(object sender, EventArgs e) {

      ApplicationMenu applicationMenu = sender as ApplicationMenu;
      if (applicationMenu == null) {
        return;
      }

      // Done on each opening because the menu window content may not exist earlier; the hook
      // installs only once.
      UIA_OverrideGenericCommand();

      Autodesk.Inventor.InvAIRLookResources.Util.InvUtil.ClearBufferedFileIcons();

      // Order matters: lists and format items are built before subscribers run and before states
      // and tooltips are computed.
      SetupRecentDocuments(applicationMenu);

      SetupOpenDocument(applicationMenu);

      SetupDrawingSheetFormatNewItems(mFileNewItems);

      if (AppMenuOpening != null) {
        AppMenuOpening(sender, e);
      }

      UpdateMenuItemStates(applicationMenu);

      UpdateToolTips(applicationMenu);
    }

    private static void OnSysIconColorChanged() {
      ReloadImages();
    }

    /// <summary>
    /// Whether the app menu item is available.
    /// </summary>
    /// <param name="item"></param>
    public static bool AppMenuItemIsAvailable(ApplicationMenuItem item) {
      return true;
    }

    #region Hack for UIA

    /// <summary>
    /// Hacked the InternalCommands.GenericCommand to
    /// close the app menu before execute generic command
    /// </summary>
    private static void UIA_OverrideGenericCommand() {
      // Only when UI automation recording is on; a non-null handler marks the binding as already
      // added.
      if (!UIASupport.IsUIARecordingEnabled || mInternalGenericCommandHandler != null) {
        return;
      }

      MenuControl menuControl = (MenuControl)ComponentManager.ApplicationMenu?.MenuWindow?.Content;
      if (menuControl == null) {
        return;
      }

      // Reflection on non-public members; any lookup that fails leaves the default command
      // handling in place.
      Type typeInternalCommands = typeof(MenuControl).Assembly.GetType("Autodesk.Windows.InternalCommands");
      var propGenericCommand = typeInternalCommands?.GetProperty("GenericCommand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
      RoutedCommand cmdGenericCommand = propGenericCommand?.GetValue(null) as RoutedCommand;
      if (cmdGenericCommand == null) {
        return;
      }

      var methodOnExecuteGenericCommand = typeInternalCommands?.GetMethod("OnExecuteGenericCommand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
      if (methodOnExecuteGenericCommand == null) {
        return;
      }

      // A non-null handler counts as installed even if a later step returns before the binding is
      // added, so it is never retried.
      mInternalGenericCommandHandler = Delegate.CreateDelegate(typeof(ExecutedRoutedEventHandler), methodOnExecuteGenericCommand) as ExecutedRoutedEventHandler;
      if (mInternalGenericCommandHandler == null) {
        return;
      }

      var methodCanExecuteGenericCommand = typeInternalCommands?.GetMethod("CanExecuteGenericCommand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
      if (methodCanExecuteGenericCommand == null) {
        return;
      }

      var methodDelegateCanExecuteGenericCommand = Delegate.CreateDelegate(typeof(CanExecuteRoutedEventHandler), methodCanExecuteGenericCommand) as CanExecuteRoutedEventHandler;
      if (methodDelegateCanExecuteGenericCommand == null) {
        return;
      }

      ((UIElement)menuControl).CommandBindings.Add(new CommandBinding(cmdGenericCommand, OnExecuteGenericCommand, methodDelegateCanExecuteGenericCommand));
    }

    /// <summary>
    /// Closes the menu after a short delay, then executes the generic command.
    /// </summary>    
    /// <param name="menuControl">The menu control.</param>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
    private static async System.Threading.Tasks.Task DelayMenuClosing(MenuControl menuControl, object sender, ExecutedRoutedEventArgs args) {
      // The command is delayed 500 ms and then queued at ApplicationIdle after the menu is closed,
      // so it runs against the main window instead of the menu.
      await System.Threading.Tasks.Task.Delay(500);
      menuControl.Dispatcher.Invoke(new Action(() => {
        //Close the menu without the animation so the main window can be activated immediately
        menuControl.Menu.IsOpen = false;
        //Then execute the command after the menu window is closed completely
        menuControl.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new OnExecuteGenericCommandDelegate(mInternalGenericCommandHandler), sender, args);
      }));
    }

    private delegate void OnExecuteGenericCommandDelegate(object sender, ExecutedRoutedEventArgs args);

    /// <summary>
    /// Wrapper of InternalCommands.CommandGeneric
    /// </summary>    
    /// <param name="sender">The sender.</param>
    /// <param name="args">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
    private static void OnExecuteGenericCommand(object sender, ExecutedRoutedEventArgs args) {
      // When the menu is already closed, or the sender is not a MenuControl, the original handler
      // runs at once.
      var menuControl = sender as MenuControl;
      if (menuControl == null || !menuControl.Menu.IsOpen) {
        mInternalGenericCommandHandler(sender, args);
        return;
      }

      //Close the file tab (menu), then execute command.
      DelayMenuClosing(menuControl, sender, args);
      
    }
    #endregion
    
  }

  /// <summary>
  /// Class AppMenuCommandTarget.
  /// Implements the <see cref="System.Windows.Input.ICommand" />
  /// </summary>
  /// <seealso cref="System.Windows.Input.ICommand" />
  class AppMenuCommandTarget : ICommand {
    #region ICommand Members

    /// <summary>
    /// Called when [execute].
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    public void Execute(object parameter) {
      if (parameter == null || RibbonMessageHandler == null) {
        return;
      }
      
      // Search results run the current choice of a host split button when there is one; otherwise
      // the result's own Id.
      if (parameter is SearchResult) {
        SearchResult result = (SearchResult)parameter;
        string id = result.Id;
        if (result is InventorSearchResult) {
          InvFlowRibbonSplitButton hostSplitButton = (result as InventorSearchResult).HostSplitButton;
          if (hostSplitButton != null && hostSplitButton.Current != null) {
            id = hostSplitButton.Current.Id;
          }
          //clear status bar text as appmenu will not clear automatically
          InventorSearchResult invSearchResult = result as InventorSearchResult;
          if (invSearchResult != null) {
            invSearchResult.ShowLocation();
          }
        }

        //result from app menu search
        ContentUtil.RibbonTerm.ExecuteCommand(id);

        //Raise CommandExecuted event
        ADPUtil.OnSearchCommandExecute(id);

      } else {
        RibbonCommandItem item = parameter as RibbonCommandItem;
        if (item == null) {
          return;
        }

        // SubId is reset to empty for plain items, so a format chosen earlier never carries over
        // to another command.
        string subId = "";
        InvApplicationMenuItem applicationMenuItem = parameter as InvApplicationMenuItem;
        if (applicationMenuItem != null) {
          subId = InvControls.GetSubId(applicationMenuItem);
        }
        AppFileBrowser.SubId = subId;

        ContentUtil.RibbonTerm.ExecuteCommand(item.Id);
        //Raise CommandExecuted event
        ADPUtil.OnAppMenuButtonClick(item);
      }
    }
    
    /// <summary>
    /// Occurs when changes occur that affect whether or not the command should execute.
    /// </summary>
    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// Determines whether this instance can execute the specified parameter.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns><c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.</returns>
    public bool CanExecute(object parameter) {
      return true;
    }

    #endregion
    #region RibbonMessageHandler

    private IRibbonMessages RibbonMessageHandler {
      get {
        return ContentUtil.RibbonMessageHandler;
      }
    }

    #endregion
    
    /// <summary>
    /// Initializes a new instance of the <see cref="AppMenuCommandTarget"/> class.
    /// </summary>
    public AppMenuCommandTarget() {
    }

  }
}
