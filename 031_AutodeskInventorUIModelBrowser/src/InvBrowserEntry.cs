// A node of the model browser's tree: its place among its parent's children, its handle for the host, the
// host's attributes (text, colours, font style, icons, data), expansion, selection, search results, edit scope,
// blue dot and actions. Its fields hold no WPF type: brushes and icons are made when the view asks for them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using LorsaLio.Uia;

namespace Autodesk.Inventor.UIModel.Browser
{
    public class InvBrowserEntry : INotifyPropertyChanged, INativeConnection
    {
        /// <summary>The entries that have a handle, by handle (a number that the host keeps; 0 is none).</summary>
        private static readonly Dictionary<ulong, InvBrowserEntry> s_Handles = new Dictionary<ulong, InvBrowserEntry>();
        private static ulong s_LastHandle;

        private readonly List<InvBrowserEntry> _Items = new List<InvBrowserEntry>();
        private string _Text;
        private bool _IsExpanded;
        private bool _IsSelected;
        private bool _IsPreselection;
        private bool _HasChildren;
        private bool _IsEditingLabel;
        private bool _IsSearchResult;
        private bool _IsExtraInformationEnabled;
        private string _ExtraInformation;
        private InvBrowserSearchResultType _SearchResultType;
        private TwoDimArray _HighlightPosition;
        private EditScopeEnum _EditScope;
        private InvBrowserBlueDot _BlueDot;
        private Dictionary<BrowserActionId, BrowserActionState> _Actions;
        private bool _ForegroundVisible;
        private uint _ForegroundColor;
        private uint _BackgroundColor;
        private uint _FontStyle;
        private readonly uint[] _NativeIcons = new uint[3];

        /// <summary>
        /// bNative: the entry is a node of the host, with a handle (false for the placeholder child of a node that
        /// has children not yet filled in).
        /// </summary>
        public InvBrowserEntry(InvBrowserRoot root, bool bNative)
        {
            BrowserRoot = root;
            if (bNative)
            {
                Handle = ++s_LastHandle;
                s_Handles.Add(Handle, this);
            }
            BrowserUtil.WithValidBrowserEvents(x => x.OnBrowserEntryCreating(this));
        }

        public void Dispose()
        {
            BrowserUtil.WithValidBrowserEvents(x => x.OnBrowserEntryDestroying(this));
            s_Handles.Remove(Handle);
        }

        /// <summary>The entry of a handle that the host holds; null for 0 or an entry already disposed.</summary>
        public static InvBrowserEntry FromHandle(ulong handle)
        {
            s_Handles.TryGetValue(handle, out InvBrowserEntry entry);
            return entry;
        }

        public InvBrowserRoot BrowserRoot { get; private set; }

        /// <summary>0 for an entry without a handle.</summary>
        public ulong Handle { get; private set; }

        public ulong UserData { get; set; }

        public bool IsDummy
        {
            get { return this is DummyBrowserEntry; }
        }

        [UiaElementSerializationVisibility(UiaElementSerializationVisibility.Getter)]
        public string Text
        {
            get { return _Text; }
            set { _Set(ref _Text, value, "Text"); }
        }

        #region Children

        public InvBrowserEntry Parent { get; private set; }

        /// <summary>The children in order (the placeholder, while the host has not filled them in).</summary>
        public IList<InvBrowserEntry> Items
        {
            get { return _Items; }
        }

        public int ChildCount
        {
            get { return _Items.Count; }
        }

        public int GetChildrenCount(bool bIncludeDummy)
        {
            return bIncludeDummy ? _Items.Count : _Items.Count(x => !x.IsDummy);
        }

        public InvBrowserEntry FirstOrDefaultChild
        {
            get { return _Items.FirstOrDefault(x => !x.IsDummy); }
        }

        public InvBrowserEntry NextSibling
        {
            get
            {
                if (Parent == null)
                {
                    return null;
                }
                int index = Parent._Items.IndexOf(this) + 1;
                return index < Parent._Items.Count ? Parent._Items[index] : null;
            }
        }

        public InvBrowserEntry SecondAncestor
        {
            get { return Parent?.Parent; }
        }

        public void AddChild(InvBrowserEntry entry)
        {
            _Insert(_Items.Count, entry);
        }

        public void AddChildToHead(InvBrowserEntry entry)
        {
            _Insert(0, entry);
        }

        public void AddChildAfter(InvBrowserEntry entry, InvBrowserEntry after)
        {
            _Insert(_Items.IndexOf(after) + 1, entry);
        }

        public void RemoveChild(InvBrowserEntry entry)
        {
            if (_Items.Remove(entry))
            {
                entry.Parent = null;
                _UpdateDummy();
                _ChildrenChanged();
            }
        }

        public void MoveChild(int nFrom, int nTo)
        {
            InvBrowserEntry entry = _Items[nFrom];
            _Items.RemoveAt(nFrom);
            _Items.Insert(nTo, entry);
            _ChildrenChanged();
        }

        /// <summary>Drops every child (the entries themselves are disposed by the root).</summary>
        public void Clear()
        {
            _Items.ForEach(x => x.Parent = null);
            _Items.Clear();
            _ChildrenChanged();
        }

        private void _Insert(int index, InvBrowserEntry entry)
        {
            _Items.RemoveAll(x => x.IsDummy);
            entry.Parent = this;
            _Items.Insert(Math.Min(index, _Items.Count), entry);
            _ChildrenChanged();
        }

        /// <summary>A node that has children which the host has not inserted yet holds one placeholder child.</summary>
        private void _UpdateDummy()
        {
            bool needed = _HasChildren && _Items.Count == 0;
            if (needed)
            {
                _Items.Add(new DummyBrowserEntry(BrowserRoot) { Parent = this });
            }
            else if (!_HasChildren && _Items.Count == 1 && _Items[0].IsDummy)
            {
                _Items.Clear();
            }
        }

        private void _ChildrenChanged()
        {
            _NotifyPropertyChanged("IsExpandable");
            if (IsExpanded && (Parent == null || IsInExpandedPath))
            {
                _RootCountChanged();
            }
        }

        /// <summary>
        /// The root holds the WPF control: its call stays in a method of its own, so that the node logic of an entry
        /// without a root compiles no call into it.
        /// </summary>
        private void _RootCountChanged()
        {
            if (BrowserRoot != null)
            {
                _CountChanged(BrowserRoot);
            }
        }

        private static void _CountChanged(InvBrowserRoot root)
        {
            root.CountChanged();
        }

        public bool HasChildren
        {
            get { return _HasChildren; }
            set
            {
                if (_Set(ref _HasChildren, value, "HasChildren"))
                {
                    _UpdateDummy();
                    _ChildrenChanged();
                }
            }
        }

        public bool HasAssociatedChildren { get; set; }

        public bool IsExpandable
        {
            get { return _HasChildren || _Items.Count > 0; }
        }

        #endregion

        #region Expansion and the flat list of visible entries

        /// <summary>
        /// A change tells the host (NodeExpanded), which fills in the children of a node that has only its
        /// placeholder.
        /// </summary>
        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                if (!_Set(ref _IsExpanded, value, "IsExpanded"))
                {
                    return;
                }
                if (Parent == null || IsInExpandedPath)
                {
                    _RootCountChanged();
                }
                if (Parent != null)
                {
                    bool bNeedToFill = value && _Items.Count > 0 && _Items.All(x => x.IsDummy);
                    BrowserUtil.WithValidBrowserEvents(x => x.OnBrowserEntryExpanded(this, value, bNeedToFill, 1));
                }
            }
        }

        /// <summary>Whether the entry is in the list of visible entries: every ancestor is expanded.</summary>
        public bool IsInExpandedPath
        {
            get
            {
                if (Parent == null || IsDummy)
                {
                    return false;
                }
                for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
                {
                    if (!ancestor.IsExpanded)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>How many entries below this one are visible (the placeholder is not).</summary>
        public int VisibleDescendantCount
        {
            get { return IsExpanded ? _Items.Where(x => !x.IsDummy).Sum(x => 1 + x.VisibleDescendantCount) : 0; }
        }

        /// <summary>The index in the list of visible entries, or -1.</summary>
        public int FlatIndex
        {
            get
            {
                if (!IsInExpandedPath)
                {
                    return -1;
                }
                int index = Parent.Parent == null ? 0 : Parent.FlatIndex + 1;
                foreach (var sibling in Parent._Items)
                {
                    if (sibling == this)
                    {
                        break;
                    }
                    if (!sibling.IsDummy)
                    {
                        index += 1 + sibling.VisibleDescendantCount;
                    }
                }
                return index;
            }
        }

        /// <summary>The visible entry at an index of the visible entries below this one, or null.</summary>
        public InvBrowserEntry GetNodeAtChildFlatIndex(int index)
        {
            if (!IsExpanded)
            {
                return null;
            }
            foreach (var child in _Items.Where(x => !x.IsDummy))
            {
                if (index == 0)
                {
                    return child;
                }
                int count = child.VisibleDescendantCount;
                if (index <= count)
                {
                    return child.GetNodeAtChildFlatIndex(index - 1);
                }
                index -= 1 + count;
            }
            return null;
        }

        /// <summary>The next visible entry after this one, or null.</summary>
        public InvBrowserEntry NextFlatNode
        {
            get
            {
                var first = IsExpanded ? FirstOrDefaultChild : null;
                if (first != null)
                {
                    return first;
                }
                for (var entry = this; entry.Parent != null; entry = entry.Parent)
                {
                    var next = entry.NextSibling;
                    if (next != null && !next.IsDummy)
                    {
                        return next;
                    }
                }
                return null;
            }
        }

        /// <summary>How deep the entry is below the top level (a top-level node is 0).</summary>
        public ushort NodeDepth
        {
            get
            {
                ushort depth = 0;
                for (var ancestor = Parent; ancestor?.Parent != null; ancestor = ancestor.Parent)
                {
                    depth++;
                }
                return depth;
            }
        }

        /// <summary>
        /// For the tree lines (InvBrowserLine): from the top level down to this entry, whether the entry at each
        /// level is the last of its siblings.
        /// </summary>
        public List<bool> LastChildArray
        {
            get
            {
                var lasts = new List<bool>();
                for (var entry = this; entry.Parent != null; entry = entry.Parent)
                {
                    lasts.Insert(0, entry.NextSibling == null);
                }
                return lasts;
            }
        }

        /// <summary>Makes the entry visible (expands its ancestors) and scrolls it to view.</summary>
        public void ScrollToTop()
        {
            for (var ancestor = Parent; ancestor?.Parent != null; ancestor = ancestor.Parent)
            {
                ancestor.IsExpanded = true;
            }
            BrowserRoot?.UI.ScrollEntryIntoView(this);
        }

        #endregion

        #region Selection and label editing

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _Set(ref _IsSelected, value, "IsSelected"); }
        }

        public bool IsPreselection
        {
            get { return _IsPreselection; }
            set
            {
                if (_Set(ref _IsPreselection, value, "IsPreselection"))
                {
                    if (value)
                    {
                        BrowserRoot?.AddPreselection(this);
                    }
                    else
                    {
                        BrowserRoot?.RemovePreselection(this);
                    }
                }
            }
        }

        public bool IsEditingLabel
        {
            get { return _IsEditingLabel; }
            private set { _Set(ref _IsEditingLabel, value, "IsEditingLabel"); }
        }

        /// <summary>Opens the rename box with the host's editable text, when the host allows the rename.</summary>
        public void StartEditLabel()
        {
            if (!BrowserUtil.WithResultValidBrowserEvents(x => x.CanRenameNode(this)))
            {
                return;
            }
            BrowserRoot.EditingLabelInitialText = BrowserUtil.BrowserEvents.GetEditableText(this);
            BrowserRoot.ItemEditingLabel = this;
            IsEditingLabel = true;
        }

        /// <summary>Closes the rename box; a text that differs from the one it opened with goes to the host.</summary>
        public void StopEditLabel(string text = null)
        {
            if (!IsEditingLabel)
            {
                return;
            }
            if (text != null && text != BrowserRoot.EditingLabelInitialText
                && !BrowserUtil.WithResultValidBrowserEvents(x => x.RenameNode(this, text)))
            {
                BrowserRoot.UI.RetryingRename = true;
                return;
            }
            BrowserRoot.UI.RetryingRename = false;
            IsEditingLabel = false;
            BrowserRoot.ItemEditingLabel = null;
        }

        public void Fire_DoubleClick(BrowserPartEnum part)
        {
            BrowserUtil.WithValidBrowserEvents(x => x.OnDoubleClickBrowserEntry(this, part));
        }

        #endregion

        #region Search

        [UiaElementSerializationVisibility(UiaElementSerializationVisibility.Getter)]
        public bool IsSearchResult
        {
            get { return _IsSearchResult; }
            set
            {
                if (_Set(ref _IsSearchResult, value, "IsSearchResult"))
                {
                    for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
                    {
                        ancestor._NotifyPropertyChanged("HasChildSearchResult", "IsFiltered");
                    }
                    _NotifyPropertyChanged("IsFiltered");
                }
            }
        }

        public bool HasChildSearchResult
        {
            get { return _Items.Any(x => x.IsSearchResult || x.HasChildSearchResult); }
        }

        /// <summary>While the browser searches, only the results and the entries above them are shown.</summary>
        public bool IsFiltered
        {
            get { return IsDummy || (BrowserRoot != null && BrowserRoot.IsInSearch && !IsSearchResult && !HasChildSearchResult); }
        }

        internal InvBrowserSearchResultType SearchResultType
        {
            get { return _SearchResultType; }
            set { _Set(ref _SearchResultType, value, "SearchResultType"); }
        }

        public TwoDimArray HighlightPosition
        {
            get { return _HighlightPosition; }
            set { _Set(ref _HighlightPosition, value, "HighlightPosition"); }
        }

        public bool IsExtraInformationEnabled
        {
            get { return _IsExtraInformationEnabled; }
            set { _Set(ref _IsExtraInformationEnabled, value, "IsExtraInformationEnabled"); }
        }

        public string ExtraInformation
        {
            get { return _ExtraInformation; }
            set { _Set(ref _ExtraInformation, value, "ExtraInformation"); }
        }

        /// <summary>A new search below this entry: the results of the last one are dropped, here and below.</summary>
        public void StartSearch()
        {
            _ClearSearch(this);
        }

        /// <summary>The search ends: results are dropped; bRebuildTree refreshes the list of visible entries.</summary>
        public void EndSearch(bool bRebuildTree)
        {
            _ClearSearch(this);
            if (bRebuildTree)
            {
                _RootCountChanged();
            }
        }

        private static void _ClearSearch(InvBrowserEntry entry)
        {
            entry.IsSearchResult = false;
            entry.SearchResultType = InvBrowserSearchResultType.Nothing;
            entry.HighlightPosition = null;
            entry.IsExtraInformationEnabled = false;
            entry.ExtraInformation = null;
            entry._Items.ForEach(_ClearSearch);
        }

        #endregion

        #region Appearance

        /// <summary>Colours are the host's COLORREF (0x00BBGGRR); fontStyle the BrowserEntryFontStyle bits.</summary>
        public void SetNodeAttributes(bool bForeVis, uint clrForeground, uint clrBackground, uint fontStyle)
        {
            _ForegroundVisible = bForeVis;
            _ForegroundColor = clrForeground;
            _BackgroundColor = clrBackground;
            _FontStyle = fontStyle;
            _NotifyPropertyChanged("Foreground", "Background", "IsBold", "IsItalic", "IsUnderline", "IsStrikeThrough");
        }

        /// <summary>The text's brush: the host's colour while the foreground shows, else the theme's (null).</summary>
        public Brush Foreground
        {
            get { return _ForegroundVisible ? _Brush(_ForegroundColor) : null; }
        }

        /// <summary>A value with the high byte set (CLR_NONE, CLR_DEFAULT) is no colour.</summary>
        public Brush Background
        {
            get { return (_BackgroundColor & 0xFF000000) == 0 ? _Brush(_BackgroundColor) : null; }
        }

        private static Brush _Brush(uint color)
        {
            return Global.GetSolidColorBrush(Global.GetSolidColorBrushIndex(color));
        }

        public bool IsBold
        {
            get { return (_FontStyle & BrowserEntryFontStyle.FONT_Bold) != 0; }
        }

        public bool IsItalic
        {
            get { return (_FontStyle & BrowserEntryFontStyle.FONT_Italic) != 0; }
        }

        public bool IsUnderline
        {
            get { return (_FontStyle & BrowserEntryFontStyle.FONT_Underline) != 0; }
        }

        public bool IsStrikeThrough
        {
            get { return (_FontStyle & BrowserEntryFontStyle.FONT_StrikeThru) != 0; }
        }

        /// <summary>The host's image-list index of an icon; the image is asked for when the view shows it.</summary>
        public void SetNativeIcon(NodeIconType type, uint nNativeIndex)
        {
            if (_NativeIcons[(int)type] != nNativeIndex)
            {
                _NativeIcons[(int)type] = nNativeIndex;
                _NotifyPropertyChanged(_IconProperty(type));
            }
        }

        public uint ImageIndex
        {
            get { return _NativeIcons[(int)NodeIconType.NIT_TYPE]; }
        }

        public uint FirstStateIconIndex
        {
            get { return _NativeIcons[(int)NodeIconType.NIT_FIRST_STATE]; }
        }

        public uint SecondStateIconIndex
        {
            get { return _NativeIcons[(int)NodeIconType.NIT_SECOND_STATE]; }
        }

        public ImageSource Icon
        {
            get { return Global.GetBrowserIcon(Global.GetBrowserIconIndex(ImageIndex)); }
        }

        public ImageSource FirstStateIcon
        {
            get { return Global.GetBrowserStateIcon(Global.GetBrowserStateIconIndex(FirstStateIconIndex)); }
        }

        public ImageSource SecondStateIcon
        {
            get { return Global.GetBrowserStateIcon(Global.GetBrowserStateIconIndex(SecondStateIconIndex)); }
        }

        /// <summary>The host refreshed an icon of its image lists: the entry's icons that show it are drawn again.</summary>
        public void OnIconRefreshed(ushort nIconIndex, bool bIsStateIcon)
        {
            foreach (NodeIconType type in Enum.GetValues(typeof(NodeIconType)))
            {
                bool isState = type != NodeIconType.NIT_TYPE;
                if (isState == bIsStateIcon && (isState ? Global.GetBrowserStateIconIndex(_NativeIcons[(int)type]) : Global.GetBrowserIconIndex(_NativeIcons[(int)type])) == nIconIndex)
                {
                    _NotifyPropertyChanged(_IconProperty(type));
                }
            }
        }

        private static string _IconProperty(NodeIconType type)
        {
            return type == NodeIconType.NIT_TYPE ? "Icon" : type == NodeIconType.NIT_FIRST_STATE ? "FirstStateIcon" : "SecondStateIcon";
        }

        public EditScopeEnum EditScope
        {
            get { return _EditScope; }
            set { _Set(ref _EditScope, value, "EditScope"); }
        }

        public InvBrowserBlueDot BlueDot
        {
            get { return _BlueDot; }
            set { _Set(ref _BlueDot, value, "BlueDot"); }
        }

        /// <summary>The node's action buttons and whether each can be clicked.</summary>
        public Dictionary<BrowserActionId, BrowserActionState> Actions
        {
            get { return _Actions; }
            set { _Set(ref _Actions, value, "Actions"); }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        private bool _Set<T>(ref T field, T value, string name)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            _NotifyPropertyChanged(name);
            return true;
        }

        private void _NotifyPropertyChanged(params string[] props)
        {
            foreach (var prop in props)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
            }
        }
    }
}
