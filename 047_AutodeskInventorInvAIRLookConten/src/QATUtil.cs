/*
 * Keeps one quick access toolbar source per ribbon name and mirrors the current ribbon's source
 * into the single live toolbar, ComponentManager.QuickAccessToolBar. GetQatSource lazily clones
 * each ribbon's template from Module.QatResources, normalizes it in _InitializeQatSource and
 * registers its items with the shared persistent object source. LoadQat fills a source from
 * customization XML or cached states, and SaveCurrentQATStates copies the live toolbar back into
 * the active ribbon's source before saving. s_currentQatSourceKey decides which cached source
 * reaches the live toolbar, and only UpdateQatSource changes it. The class also swaps the standard
 * New command for a split button, reloads icons when the system icon color changes, and fills the
 * undo and redo history buttons from stacks passed in.
 */
using Autodesk.Inventor.InvAIRLookContent.AppMenu;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using static Autodesk.Inventor.InvAIRLookResources.GlobalCommandHandler;

namespace Autodesk.Inventor.InvAIRLookContent
{
  public static class QATUtil
  {
    /// <summary>
    /// Chooses between the undo path and the redo path in the shared history helpers.
    /// </summary>
    private enum HistroyType
    {
      Undo = 0,
      Redo = 1
    }

    /// <summary>
    /// Cloned sources keyed by ribbon name. GetQatSource adds entries on first use and
    /// ResetQatContents empties the dictionary.
    /// </summary>
    private static Dictionary<string, QuickAccessToolBarSource> s_qatSources = new Dictionary<string, QuickAccessToolBarSource>();
    /// <summary>
    /// Shared by every ribbon. Entries are keyed by ribbon name, and LoadQat installs this object
    /// as the live toolbar's persistence override while it loads.
    /// </summary>
    private static readonly QatPersistentObjectSource s_qatPersistentSource = new QatPersistentObjectSource();
    /// <summary>
    /// Name of the ribbon whose source is mirrored in the live toolbar. It stays empty until
    /// UpdateQatSource switches ribbons.
    /// </summary>
    private static string s_currentQatSourceKey = string.Empty;
    /// <summary>
    /// Set after _ReplaceQatFileNew has swapped New in the sources cached at that moment. Later
    /// calls then do nothing, and ResetQatContents performs its own swap without reading this flag.
    /// </summary>
    private static bool s_bIsQATSourcesUpdated = false;
    /// <summary>
    /// Template split button loaded from the "QATFileNewButton" resource. Each source receives its
    /// own clone, never this instance.
    /// </summary>
    private static RibbonSplitButton m_fileNewItem = null;
    /// <summary>
    /// Undo entries converted from the tuples given to SetUndoButtonStack. The field is null until
    /// that method is first called.
    /// </summary>
    private static QATTuple[] m_undoStack;
    private static QATTuple[] m_redoStack;

    public static QatPersistentObjectSource QATPersistentSource { get { return s_qatPersistentSource; } }
    public static Dictionary<string, QuickAccessToolBarSource> QATSources { get { return s_qatSources; } }

    /// <summary>
    /// The subscription is made once, when the type is first used, and is never removed.
    /// </summary>
    static QATUtil()
    {
      CommonPage.SysIconColorChanged += OnSysIconColorChanged;
    }

    private static void OnSysIconColorChanged()
    {
      _ReloadQatImages();
    }

    /// <summary>
    /// Reloads the live toolbar first and then every cached source, so the current and inactive
    /// ribbons match after a color change.
    /// </summary>
    private static void _ReloadQatImages()
    {
      _ReloadQatImages(ComponentManager.QuickAccessToolBar);
      foreach (string key in QATSources.Keys)
      {
        _ReloadQatImages(s_qatSources[key]);
      }
    }

    /// <summary>
    /// Only standard items get new images. The translated command id selects the image.
    /// </summary>
    private static void _ReloadQatImages(QuickAccessToolBarSource qat)
    {
      foreach (RibbonItem item in qat.Items )
      {
        if (IsStandardQATItem(item, qat))
        {
          InvFlowRibbonUtil.ReLoadButtonImage(item, GlobalCommandHandler.TranslateCommandId(item.Id));
        }
      }
    }

    /// <summary>
    /// Requires m_fileNewItem to be set first, which InitializeQatFileNewItems does. The current
    /// ribbon's live toolbar also gets its New item replaced directly, so the change shows without
    /// a full copy.
    /// </summary>
    private static void _ReplaceQatFileNew()
    {
      if (!s_bIsQATSourcesUpdated)
      {
        foreach (string key in QATSources.Keys)
        {
          QuickAccessToolBarSource qat = s_qatSources[key];
          _ReplaceQatStandardItem(key, qat, QuickAccessStandardCommands.New, m_fileNewItem.Clone());

          if (key == s_currentQatSourceKey)
          {
            ComponentManager.QuickAccessToolBar.ReplaceStandardItem(QuickAccessStandardCommands.New, qat.FindStandardCommand(QuickAccessStandardCommands.New));
          }
        }
        s_bIsQATSourcesUpdated = true;
      }
    }

    /// <summary>
    /// Does nothing when the replacement's id already equals a standard command id. The replacement
    /// takes the original's Id so lookups and saved states by id still match. The persistent source
    /// is told about the swap only when a ribbon name is given.
    /// </summary>
    private static void _ReplaceQatStandardItem(string ribbonName, QuickAccessToolBarSource qat, QuickAccessStandardCommands command, RibbonItem replacement)
    {
      if (!IsAddedStandardQATCommand(qat, replacement))
      {
        RibbonItem originalItem = qat.FindStandardCommand(command);
        if (originalItem != null)
        {
          replacement.Id = originalItem.Id;
          qat.ReplaceStandardItem(command, replacement);
          if (!string.IsNullOrEmpty(ribbonName))
          {
            QATPersistentSource.Replace(ribbonName, originalItem, replacement);
          }
        }
      }
    }

    /// <summary>
    /// Uses CommonPage.Instance.RibbonName rather than the argument, and passes no customization
    /// XML.
    /// </summary>
    public static void UpdateQatSource(string ribbonName)
    {
      UpdateQatSource(CommonPage.Instance.RibbonName, null);
    }

    /// <summary>
    /// Acts only when the name differs from the current key, so calling again with the same ribbon
    /// and new XML changes nothing. The key is set before the copy. A copy failure swallowed by
    /// CopyQatSource still leaves the key switched.
    /// </summary>
    public static void UpdateQatSource(string ribbonName, XmlDocument customizeXml)
    {
      if (ribbonName != s_currentQatSourceKey)
      {
        QuickAccessToolBarSource source = ComponentManager.QuickAccessToolBar;
        s_currentQatSourceKey = ribbonName;

        CopyQatSource(GetQatSource(ribbonName, customizeXml, false), source);
      }
    }

    /// <summary>
    /// All is used only to visit each pair, because the lambda always returns true. An exception
    /// from one source stops the remaining sources without notice.
    /// </summary>
    public static void UpdateQATItemsForUnloadedApps()
    {
      if (s_qatSources != null && s_qatSources.Count > 0)
      {
        try
        {
          s_qatSources.All(x =>
          {
            UpdateQATItemsForUnloadedApps(x.Key, x.Value);
            return true;
          });
        }
        catch (Exception)
        {
          // try to update the QAT items without throwing an exception: No action needed here.
        }
      }
    }

    /// <summary>
    /// QAT_UnloadedCommand placeholders are replaced by the real items now found on the ribbon, at
    /// the same index, and are dropped from the persistent source. Changes are collected first
    /// because editing qat.Items during its own foreach would break the enumeration. The ribbon
    /// control is looked up only once a placeholder is seen.
    /// </summary>
    private static void UpdateQATItemsForUnloadedApps(string ribbonId, QuickAccessToolBarSource qat)
    {
      RibbonControl control = null;
      var changes = new Dictionary<QAT_UnloadedCommand, RibbonItem>();
      foreach (RibbonItem item in qat.Items)
      {
        var uCommand = item as QAT_UnloadedCommand;
        if (uCommand != null)
        {
          if (control == null)
          {
            control = FlowRibbonControl.GetRibbonById(ribbonId);
          }
          var itemFound = FindUnloadedCommand(control, uCommand);
          if (itemFound != null)
          {
            changes.Add(uCommand, itemFound);
          }
        }
      }
      foreach (KeyValuePair<QAT_UnloadedCommand, RibbonItem> item in changes)
      {
        // Removing and inserting at one index keeps the positions of the other entries, so each
        // later IndexOf still finds its placeholder.
        int ndx = qat.Items.IndexOf(item.Key);
        qat.Items.RemoveAt(ndx);
        qat.Items.Insert(ndx, item.Value);
        QATPersistentSource.Remove(ribbonId, item.Key);
      }
    }

    /// <summary>
    /// A tab id, a panel id and an item id are all required; if any is null or empty, the result is
    /// null.
    /// </summary>
    private static RibbonItem FindUnloadedCommand(RibbonControl control, QAT_UnloadedCommand cmd)
    {
      if (string.IsNullOrEmpty(cmd.TabId) || string.IsNullOrEmpty(cmd.PanelId) || string.IsNullOrEmpty(cmd.Id))
      {
        return null;
      }

      RibbonTab tab = control.FindTab(cmd.TabId);
      if (tab == null)
      {
        return null;
      }

      try
      {
        // First throws when no panel matches. The catch below turns that case into a null result.
        RibbonPanel panel = tab.Panels.First(x => x.Source.Id == cmd.PanelId);
        if (panel != null)
        {
          return panel.Source.FindItem(cmd.Id);
        }
      }
      catch (Exception)
      {
        // try to find the QAT item in un-loaded apps without throwing an exception: No action needed here.
      }
      return null;
    }

    /// <summary>
    /// Any exception from CopyFrom is swallowed, and callers get no signal that the copy failed.
    /// </summary>
    private static void CopyQatSource(QuickAccessToolBarSource fromSource, QuickAccessToolBarSource toSource)
    {
      try
      {
        toSource.CopyFrom(fromSource);
      }
      catch (Exception)
      {
        // try to copy the QAT from fromSource to toSource without throwing an exception: No action needed here.
      }
    }

    /// <summary>
    /// Searches only the live toolbar, by reference, and looks one level into split buttons. Items
    /// nested deeper are not found.
    /// </summary>
    public static bool Contains(RibbonItem item)
    {
      foreach (RibbonItem ribbonItem in ComponentManager.QuickAccessToolBar.Items)
      {
        if (item == ribbonItem)
        {
          return true;
        }

        RibbonSplitButton splitButton = ribbonItem as RibbonSplitButton;
        if (splitButton != null && splitButton.Items.Contains(item))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Matches the item's id against each standard command's raw id and also its translated id.
    /// </summary>
    private static bool IsStandardQATItem(RibbonItem item, QuickAccessToolBarSource qatSource)
    {
      foreach (RibbonItem defaultItem in qatSource.StandardCommands)
      {
        string standardCommandId = GlobalCommandHandler.TranslateCommandId(defaultItem.Id);
        if (item.Id == defaultItem.Id || item.Id == standardCommandId)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns true only when the item is not a default command and its id equals the raw id of one
    /// of the source's standard commands. A null source, item or id gives false.
    /// </summary>
    public static bool IsAddedStandardQATCommand(QuickAccessToolBarSource source, RibbonItem item)
    {
      if (!IsDefaultQATCommand(item, source) && source != null && item != null && item.Id != null)
      {
        foreach (RibbonItem defaultItem in source.StandardCommands)
        {
          if (item.Id == defaultItem.Id)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Apart from the null check, the source is not used. The answer comes from ContainsCommandId,
    /// brought in through the static import of GlobalCommandHandler.
    /// </summary>
    public static bool IsDefaultQATCommand(RibbonItem item, QuickAccessToolBarSource source)
    {
      if (source == null || item == null || item.Id == null)
      {
        return false;
      }

      if(ContainsCommandId(item.Id))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Reloads the current ribbon's source from cached states, then copies it into the live
    /// toolbar. With an empty current key, the dictionary lookup in GetQatSource throws unless an
    /// entry exists under that key.
    /// </summary>
    public static void UpdateCurrentQATFromCachedStates()
    {
      QuickAccessToolBarSource qatSource = GetQatSource(s_currentQatSourceKey, null, true);
      if (qatSource != null)
      {
        UpdateCurrentQat(s_currentQatSourceKey, qatSource);
      }
    }

    /// <summary>
    /// Sources for other ribbons are left cached and reach the live toolbar only after
    /// UpdateQatSource switches to them.
    /// </summary>
    public static void UpdateCurrentQat(string ribbonName, QuickAccessToolBarSource qatSource)
    {
      if (ribbonName == s_currentQatSourceKey)
      {
        QuickAccessToolBarSource activeQat = ComponentManager.QuickAccessToolBar;
        CopyQatSource(qatSource, activeQat);
      }
    }

    /// <summary>
    /// Unlike UpdateCurrentQATFromCachedStates, this neither creates nor reloads a source. It
    /// copies only a source already cached.
    /// </summary>
    public static void UpdateCurrentQATUsingInternalSource()
    {
      QuickAccessToolBarSource qatSource = null;
      if (QATSources.TryGetValue(s_currentQatSourceKey, out qatSource))
      {
        if (qatSource != null)
        {
          UpdateCurrentQat(s_currentQatSourceKey, qatSource);
        }
      }
    }

    /// <summary>
    /// The order matters. Saved states, cached sources, persistent entries and module resources are
    /// cleared first, so GetQatSource rebuilds each ribbon's source from fresh resources and
    /// registers its items again. m_fileNewItem must already exist from InitializeQatFileNewItems.
    /// </summary>
    public static void ResetQatContents()
    {
      ComponentManager.QuickAccessToolBarLocation = QuickAccessToolBarLocation.Left;
      InvRibbonPersistMgr.Instance.ClearQATStates();
      QATSources.Clear();
      QATPersistentSource.Clear();
      Module.ResetQatResources();

      ReplaceStandardQatIcon(m_fileNewItem);
      foreach (string name in CommonPage.Instance.RibbonDictionary.Keys)
      {
        QuickAccessToolBarSource qat = GetQatSource(name);
        // Each ribbon gets its own clone, since one ribbon item cannot sit in several toolbars;
        // the swap in _ReplaceQatFileNew likewise hands each source its own clone.
        _ReplaceQatStandardItem(name, qat, QuickAccessStandardCommands.New, m_fileNewItem.Clone());
        if (name == s_currentQatSourceKey)
        {
          CopyQatSource(qat, ComponentManager.QuickAccessToolBar);
        }
      }
    }

    /// <summary>
    /// Default commands are removed by subtracting their flag from the DefaultCommands mask. Other
    /// standard items go through RemoveStandardItem, and everything else is removed from Items.
    /// Failures are swallowed.
    /// </summary>
    public static void RemoveQatItem(RibbonItem item, QuickAccessToolBarSource qat)
    {
      RibbonItem itemToRemove = null;

      // Search for the item by id.
      foreach(RibbonItem ribbonItem in qat.Items)
      {
        // The loop does not stop at a match, so the last item with an equal id is the one removed.
        if (String.Equals(ribbonItem.Id, item.Id))
        {
          itemToRemove = ribbonItem;
        }
      }

      try
      {
        if (IsDefaultQATCommand(itemToRemove, qat))
        {
          if (String.Equals(itemToRemove.Id, QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.New)))
          {
            qat.DefaultCommands = qat.DefaultCommands - (int)QuickAccessStandardCommands.New;
          }
          if (String.Equals(itemToRemove.Id, QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Open)))
          {
            qat.DefaultCommands = qat.DefaultCommands - (int)QuickAccessStandardCommands.Open;
          }
          if (String.Equals(itemToRemove.Id, QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Save)))
          {
            qat.DefaultCommands = qat.DefaultCommands - (int)QuickAccessStandardCommands.Save;
          }
          if (String.Equals(itemToRemove.Id, QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Undo)))
          {
            qat.DefaultCommands = qat.DefaultCommands - (int)QuickAccessStandardCommands.Undo;
          }
          if (String.Equals(itemToRemove.Id, QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Redo)))
          {
            qat.DefaultCommands = qat.DefaultCommands - (int)QuickAccessStandardCommands.Redo;
          }
        }
        else if (IsStandardQATItem(item, qat))
        {
          qat.RemoveStandardItem(itemToRemove);
        }
        else
        {
          qat.Items.Remove(itemToRemove);
        }
      }
      catch (Exception)
      {
        // Failed to remove the QAT item form the QAT source: No action needed.
      }
    }

    /// <summary>
    /// Appends to the caller's collection every combo in any cached source whose id equals the name
    /// under String.Compare. String.Compare is case-sensitive and culture-sensitive.
    /// </summary>
    public static void FindAllQATComboByID(string strInternalCmdName, ref Collection<RibbonItem> ComboItems)
    {
      foreach (QuickAccessToolBarSource qat in QATSources.Values)
      {
        if (qat != null)
        {
          foreach (RibbonItem item in qat.Items)
          {
            if (String.Compare(item.Id, strInternalCmdName) == 0)
            {
              if (item is RibbonCombo)
              {
                ComboItems.Add(item);
              }
            }
          }
        }
      }
    }

    public static QuickAccessToolBarSource GetQatSource(string ribbon)
    {
      return GetQatSource(ribbon, null, false);
    }

    /// <summary>
    /// On first use of a ribbon, its resource is cloned, so the template stays untouched and each
    /// ribbon owns its items. A missing resource throws NullReferenceException. A resource of
    /// another type is not cached, so the lookup below then throws. Passing XML or the cached flag
    /// reloads the source on every call, not only the first.
    /// </summary>
    public static QuickAccessToolBarSource GetQatSource(string ribbon, XmlDocument customizeXml, bool bFromCachedStates)
    {
      if (!string.IsNullOrEmpty(ribbon) && !QATSources.ContainsKey(ribbon))
      {
        Object resource = Module.QatResources[ribbon];
        if (resource == null)
        {
          throw new NullReferenceException();
        }

        if (resource is QuickAccessToolBarSource)
        {
          QuickAccessToolBarSource qatSource = resource as QuickAccessToolBarSource;
          if (qatSource != null)
          {
            QuickAccessToolBarSource clonedSource = (QuickAccessToolBarSource)(qatSource.Clone());
            _InitializeQatSource(clonedSource, ribbon);
            QATSources.Add(ribbon, clonedSource);
          }
          else
          {
            throw new InvalidCastException();
          }
        }
      }

      // A null ribbon name makes this lookup throw. An uncached empty name throws as well.
      QuickAccessToolBarSource internalQatSource = s_qatSources[ribbon];
      if ((customizeXml != null || bFromCachedStates) && internalQatSource != null)
      {
        LoadQat(internalQatSource, ribbon, customizeXml, bFromCachedStates);
      }
      return internalQatSource;
    }

    /// <summary>
    /// For the duration of the load, the shared persistent source becomes the live toolbar's
    /// override and points at this ribbon. Both the override and the ribbon name are restored
    /// afterwards, so calls outside a load see their previous values.
    /// </summary>
    private static void LoadQat(QuickAccessToolBarSource qat, string ribbon, XmlDocument customizeXml, bool bFromCachedStates)
    {
      QuickAccessToolBarSource activeQat = ComponentManager.QuickAccessToolBar;

      IPersistentObjectSource persistentSource = activeQat.PersistenceOverride;
      activeQat.PersistenceOverride = s_qatPersistentSource;

      string cachedRibbonName = s_qatPersistentSource.CurrentRibbon;
      s_qatPersistentSource.CurrentRibbon = ribbon;
      if (bFromCachedStates)
      {
        InvRibbonPersistMgr.Instance.LoadQATFromCachedStates(qat, ribbon, s_qatPersistentSource);
      }
      else
      {
        InvRibbonPersistMgr.Instance.LoadQAT(customizeXml, qat, ribbon, s_qatPersistentSource);
      }
      activeQat.PersistenceOverride = persistentSource;
      s_qatPersistentSource.CurrentRibbon = cachedRibbonName;
    }

    /// <summary>
    /// The small and large images both come from the translated command id.
    /// </summary>
    private static void ReplaceStandardQatIcon(RibbonItem item)
    {
      string commandId = GlobalCommandHandler.TranslateCommandId(item.Id);
      item.Image = InvFlowRibbonUtil.Image(commandId, false, false);
      item.LargeImage = InvFlowRibbonUtil.Image(commandId, true, false);
    }

    /// <summary>
    /// The resource is fetched and the handler subscribed only on the first call. Every call
    /// refreshes the icon, the button setup and the child items copied from
    /// AppFileBrowser.FileNewItems, and blanks each child's tooltip. The swap into sources still
    /// happens only once.
    /// </summary>
    public static void InitializeQatFileNewItems()
    {
      if (m_fileNewItem == null)
      {
        m_fileNewItem = Module.QatResources["QATFileNewButton"] as InvFlowRibbonSplitButton;
        m_fileNewItem.DropDownOpened += FileNewItem_DropDownOpened;
      }
      ReplaceStandardQatIcon(m_fileNewItem);
      InvFlowRibbonUtil.InitializeButton(m_fileNewItem, false);
      m_fileNewItem.Items.CopyFrom(AppFileBrowser.FileNewItems);
      foreach (RibbonItem item in m_fileNewItem.Items)
      {
        item.ToolTip = "";
      }

      _ReplaceQatFileNew();
    }

    /// <summary>
    /// The drop-down's items are adjusted each time it opens, not only when they are created.
    /// </summary>
    private static void FileNewItem_DropDownOpened(object sender, EventArgs e)
    {
      AppFileBrowser.SetupDrawingSheetFormatNewItems(m_fileNewItem.Items);
    }

    /// <summary>
    /// Two passes. The first initializes and registers every non-separator item. The second walks
    /// the snapshot list, which lets it edit source.Items. Default items keep their place and get
    /// standard icons. A separator is removed and remembered. Other items are re-added through
    /// AddStandardItem, with a separator inserted before the first item after a removed one.
    /// Example: for [Save, Sep, A, B], Save keeps its place, Sep is removed, A is re-added after a
    /// new separator, and B is re-added without one.
    /// </summary>
    private static void _InitializeQatSource(QuickAccessToolBarSource source, string ribbonName)
    {
      if (source != null)
      {
        List<RibbonItem> items = new List<RibbonItem>();

        foreach (RibbonItem item in source.Items)
        {
          if (item is RibbonSeparator)
          {
            items.Add(item);
            continue;
          }
          InvFlowRibbonUtil.InitializeButton(item, false);
          items.Add(item);
          // add each CURRENT QAT item to QAT_PersistentObjectSource for saving its states later
          QATPersistentSource.Add(ribbonName, item);
        }

        bool seenStandardCmd = false;
        Dictionary<QuickAccessStandardCommands, RibbonItem> defaultItems = null;
        try
        {
          defaultItems = ExtractDefaultItems(source);
        }
        catch (Exception)
        {
        }
        // If ExtractDefaultItems threw, this pass is skipped and the items stay as they are.
        if (defaultItems != null)
        {
          foreach (RibbonItem item in items)
          {
            if (defaultItems.ContainsValue(item))
            {
              ReplaceStandardQatIcon(item);
            }
            else if (item is RibbonSeparator)
            {
              seenStandardCmd = true;
              source.Items.Remove(item);
            }
            else
            {
              source.Items.Remove(item);
              source.AddStandardItem(item);
              if (seenStandardCmd)
              {
                source.AddSeparatorBeforeItem(item);
                seenStandardCmd = false;
              }
            }
          }
        }
        // A separator with no following item is restored at the end, so the grouping is not lost.
        if (seenStandardCmd)
        {
          // there is a trailing separator, it is okay to add it in
          source.Items.Add(new RibbonSeparator());
        }

        // add saved unknown separators as well
        if (QATPersistentSource.MustCheckForSeparators(ribbonName))
        {
          // Registers every separator left in Items, including those added during the second pass.
          foreach (RibbonItem item in source.Items)
          {
            if (item is RibbonSeparator)
            {
              QATPersistentSource.Add(ribbonName, item);
            }
          }
        }
        // disable Show Menu Bar command when there is no menu bar.
        source.IsShowMenuBarCommandVisible = false;
      }
    }

    /// <summary>
    /// Checks the flags in the order New, Open, Save, Undo, Redo. Last() relies on the dictionary
    /// enumerating in insertion order. Without the Undo flag, Last() yields an earlier command
    /// whose cast fails, so nothing is subscribed. With no flags at all, Last() throws, and
    /// _InitializeQatSource catches that.
    /// </summary>
    private static Dictionary<QuickAccessStandardCommands, RibbonItem> ExtractDefaultItems(QuickAccessToolBarSource source)
    {
      Dictionary<QuickAccessStandardCommands, RibbonItem> defaultItems = new Dictionary<QuickAccessStandardCommands, RibbonItem>();

      ExtractDefaultItem(source, QuickAccessStandardCommands.New, ref defaultItems);
      ExtractDefaultItem(source, QuickAccessStandardCommands.Open, ref defaultItems);
      ExtractDefaultItem(source, QuickAccessStandardCommands.Save, ref defaultItems);
      ExtractDefaultItem(source, QuickAccessStandardCommands.Undo, ref defaultItems);

      QuickAccessUndoButton undoItem = defaultItems.Last().Value as QuickAccessUndoButton;
      if (undoItem != null)
      {
        undoItem.DropDownOpening += QATUndoRedoDropDownOpening;
      }

      ExtractDefaultItem(source, QuickAccessStandardCommands.Redo, ref defaultItems);

      QuickAccessRedoButton redoItem = defaultItems.Last().Value as QuickAccessRedoButton;
      if (redoItem != null)
      {
        redoItem.DropDownOpening += QATUndoRedoDropDownOpening;
      }

      return defaultItems;
    }

    /// <summary>
    /// Only marks the stack for an update. The entries shown come from the arrays set by
    /// SetUndoButtonStack and SetRedoButtonStack.
    /// </summary>
    public static void QATUndoRedoDropDownOpening(object sender, EventArgs e)
    {
      if (sender is QuickAccessUndoButton)
        ContentUtil.RibbonMessageHandler.OnMarkUpdateUndoStack();
      else if (sender is QuickAccessRedoButton)
        ContentUtil.RibbonMessageHandler.OnMarkUpdateRedoStack();
    }

    /// <summary>
    /// Adds the command only when every bit of its flag is set in DefaultCommands. The value stored
    /// is whatever FindStandardCommand returns.
    /// </summary>
    private static void ExtractDefaultItem(QuickAccessToolBarSource source, QuickAccessStandardCommands cmd, ref Dictionary<QuickAccessStandardCommands, RibbonItem> defaultItems)
    {
      if ((source.DefaultCommands & cmd) == cmd)
      {
        defaultItems.Add(cmd, source.FindStandardCommand(cmd));
      }
    }

    /// <summary>
    /// Copies the live toolbar into the active ribbon's cached source and then saves it. An active
    /// ribbon id missing from RibbonDictionary throws from the indexer, which is outside the try. A
    /// null dictionary entry returns true without saving.
    /// </summary>
    public static bool SaveCurrentQATStates()
    {
      if (CommonPage.Instance.ActiveRibbon != null)
      {
        InvFlowRibbonControl ribbon = CommonPage.Instance.RibbonDictionary[CommonPage.Instance.ActiveRibbon.Id];
        if (ribbon != null)
        {
          try
          {
            QuickAccessToolBarSource qatSource = GetQatSource(ribbon.Id);
            _ = ComponentManager.QuickAccessToolBar;
            qatSource.CopyFrom(ComponentManager.QuickAccessToolBar);
            InvRibbonPersistMgr.Instance.SaveQATState(qatSource, ribbon.Id, s_qatPersistentSource);
          }
          catch (Exception)
          {
            // unable to save the QAT states for the active ribbon: No action needed.
            return false;
          }
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Updates the first button of the requested type in the active ribbon's cached source. Ids are
    /// numbered over every entry in ItemsView. Example: with ItemRootId "R" and three entries, the
    /// ids are R.0, R.1 and R.2. A stack still null makes the collection constructor throw, which
    /// the catch absorbs.
    /// </summary>
    private static void UpdateHistoryButton(HistroyType type)
    {
      if (CommonPage.Instance.ActiveRibbon != null)
      {
        try
        {
          InvFlowRibbonControl ribbon = CommonPage.Instance.RibbonDictionary[CommonPage.Instance.ActiveRibbon.Id];
          if (ribbon != null)
          {
            Type itemType = type == HistroyType.Undo ? typeof(Autodesk.Windows.ToolBars.QuickAccessUndoButton) : typeof(Autodesk.Windows.ToolBars.QuickAccessRedoButton);
            foreach (RibbonItem item in QATUtil.GetQatSource(ribbon.Id).Items)
            {
              ToolBarHistoryButton button = item as ToolBarHistoryButton;
              if (button != null && itemType.IsInstanceOfType(item))
              {
                button.ItemsSource = new ObservableCollection<QATTuple>(type == HistroyType.Undo ? m_undoStack : m_redoStack);
                int index = 0;
                foreach (object i in button.ItemsView)
                {
                  ToolBarHistoryItem historyItem = i as ToolBarHistoryItem;
                  if (historyItem != null)
                  {
                    historyItem.Id = $"{button.ItemRootId}.{index}";
                  }
                  ++index;
                }
                break;
              }
            }
          }
        }
        catch (Exception)
        {
          // unable to update the history button of the active ribbon: No action needed.
        }
      }
    }

    public static void UpdateUndoButton()
    {
      UpdateHistoryButton(HistroyType.Undo);
    }

    public static void UpdateRedoButton()
    {
      UpdateHistoryButton(HistroyType.Redo);
    }

    /// <summary>
    /// Replaces the whole stored array and then refreshes the undo button.
    /// </summary>
    public static void SetUndoButtonStack(Tuple<string, int>[] undoStack)
    {
      List<QATTuple> list = new List<QATTuple>();
      foreach (var item in undoStack)
      {
        list.Add(new QATTuple(item));
      }
      m_undoStack = list.ToArray();
      UpdateUndoButton();
    }

    /// <summary>
    /// Replaces the whole stored array and then refreshes the redo button.
    /// </summary>
    public static void SetRedoButtonStack(Tuple<string, int>[] redoStack)
    {
      List<QATTuple> list = new List<QATTuple>();
      foreach (var item in redoStack)
      {
        list.Add(new QATTuple(item));
      }
      m_redoStack = list.ToArray();
      UpdateRedoButton();
    }

    /// <summary>
    /// Marks the stack first, then executes every history entry whose id equals itemId. Those ids
    /// are the "root.index" values assigned in UpdateHistoryButton, so they must have been numbered
    /// before this call.
    /// </summary>
    private static void ExecuteHistoryCommand(string itemId, HistroyType type)
    {
      if (type == HistroyType.Undo)
        ContentUtil.RibbonMessageHandler.OnMarkUpdateUndoStack();
      else
        ContentUtil.RibbonMessageHandler.OnMarkUpdateRedoStack();

      if (CommonPage.Instance.ActiveRibbon != null)
      {
        try
        {
          InvFlowRibbonControl ribbon = CommonPage.Instance.RibbonDictionary[CommonPage.Instance.ActiveRibbon.Id];
          if (ribbon != null)
          {
            Type itemType = type == HistroyType.Undo ? typeof(Autodesk.Windows.ToolBars.QuickAccessUndoButton) : typeof(Autodesk.Windows.ToolBars.QuickAccessRedoButton);
            foreach (RibbonItem item in QATUtil.GetQatSource(ribbon.Id).Items)
            {
              ToolBarHistoryButton button = item as ToolBarHistoryButton;
              if (button != null && itemType.IsInstanceOfType(item))
              {
                foreach (object i in button.ItemsView)
                {
                  ToolBarHistoryItem historyItem = i as ToolBarHistoryItem;
                  if (historyItem != null && historyItem.Id == itemId)
                  {
                    ComponentManager.CommandHandler.Execute(historyItem);
                  }
                }
                break;
              }
            }
          }
        }
        catch (Exception)
        {
          // unable to execute the history command for the active ribbon: No action needed.
        }
      }
    }

    /// <summary>
    /// itemId is matched against the ids UpdateHistoryButton gave the undo button's entries.
    /// </summary>
    public static void ExecuteUndoItem(string itemId)
    {
      ExecuteHistoryCommand(itemId, HistroyType.Undo);
    }

    /// <summary>
    /// itemId is matched against the ids UpdateHistoryButton gave the redo button's entries.
    /// </summary>
    public static void ExecuteRedoItem(string itemId)
    {
      ExecuteHistoryCommand(itemId, HistroyType.Redo);
    }
  }
}
