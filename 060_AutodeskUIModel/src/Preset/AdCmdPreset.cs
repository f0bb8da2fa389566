namespace Autodesk.UIModel.Preset
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Defines a preset entity, the real object contains in a <see cref="AdCmdPresetSet"/> container.
    /// </summary>
    public class AdCmdPreset : INotifyPropertyChanged
    {
        #region [Public] Constants

        /// <summary>
        /// Write user presets to preset.xml file.
        /// </summary>
        public const string TAG_NAME = @"Preset";

        /// <summary>
        /// Specify the name of a preset.
        /// </summary>
        public const string PRESET_NAME = @"Name";

        /// <summary>
        /// Specify the type of a preset. Built-in preset are 'Preset.BuiltIn', and user preset are 'Preset. 
        /// </summary>
        public const string PRESET_TYPE = @"Type";

        /// <summary>
        /// Specify the id of a preset.
        /// </summary>
        public const string PRESET_ID = @"ID";

        /// <summary>
        /// The last time you used the preset.
        /// </summary>
        public const string LAST_USED = @"MruTime";

        /// <summary>
        /// Just record the edit last time to the preset.
        /// </summary>
        public const string LAST_MOD = @"MrmTime";

        /// <summary>
        /// Specify the image source uri of a preset.
        /// </summary>
        public const string PRESET_IMAGE = "ImageUri";

        /// <summary>
        /// Specify whether the preset is selectable. Sometimes a preset may stay in presetset, but unselectable.
        /// </summary>
        public const string IS_SELECTABLE = @"IsSelectable";

        /// <summary>
        /// Specify the tooltip of a preset. Sometimes we don't allow canceling or modifying some preset, 
        /// then the tooltip specify what's the reason that we disallow it.
        /// </summary>
        public const string TOOLTIP = @"ToolTip";

        /// <summary>
        /// Specify the ADP Name of a preset.
        /// </summary>
        public const string PRESET_ADP_NAME = @"ADPName";

        /// <summary>
        /// Specify the value is set or get from a control.
        /// </summary>
        public const string VALUE_PROPERTY = @"Value";

        #endregion [Public] Constants

        private Uri _ImageUri;

        private DateTime _MrmTime;

        private DateTime _MruTime; // record the last used time for the preset

        #region [Public] Constants

        public const string HighlightPropertyName = "HighlightNew";

        #endregion [Public] Constants

        private List<PresetItem> _PresetItems;

        private string _Name = string.Empty;

        private Visibility _HighlightNew = Visibility.Collapsed;

        /// <summary>
        /// Only eNormal makes the preset selectable.
        /// </summary>
        private AdCmdPresetSet.EPresetState    _State = AdCmdPresetSet.EPresetState.eNormal;
        private AdCmdPresetStateDetail          _StateDetail = new AdCmdPresetStateDetail();

        /// <summary>
        /// Initializes a new instance of the <see cref="AdCmdPreset"/> class. Construct preset without a name or
        /// a unqiue id, it's used to initialize build-in preset structure.
        /// </summary>
        /// <param name="definitions">
        /// The definition Container. If a preset is created without a name, it contains items for all control
        /// items. 
        /// </param>
        /// <param name="bBuiltInPreset">
        /// If a preset is built-in, we use xml to load it. Since all control values are null, a default preset is
        /// created using Mid-Level menu. 
        /// </param>
        internal AdCmdPreset(System.Collections.Generic.IList<PresetDefinition> definitions, bool bBuiltInPreset)
        {
            // PresetId is still null here, so items are created with IsNoPreset false. _ReadNative
            // sets it again once the id has been read.
            this._CreateObjects(definitions);
            this.IsBuiltIn = bBuiltInPreset;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdCmdPreset"/> class. Constructor for personalied preset,
        /// set preset's unique id. 
        /// </summary>
        /// <param name="definitions">
        /// The definition Container. If a preset is created with a name, it contains only items mapped by a
        /// definition (and a corresponding control). Virtual items are not included. 
        /// </param>
        /// <param name="name">
        /// The name of a preset. 
        /// </param>
        public AdCmdPreset(IList<PresetDefinition> definitions, string name)
        {
            this.Name = name;

            // The last-used and no-preset names map to fixed ids, matched ignoring case.
            // IsLastUsedPreset and IsNoPreset test for these ids. Any other name gets a newly
            // generated id.
            if (AdCmdPresetSet.MRUPresetName.Equals(name, StringComparison.CurrentCultureIgnoreCase))
            {
                this.PresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";
                this.ImageUri = new Uri("/AdUIModel;component/Resources/Icon/Preset_LastUsed.xaml", UriKind.RelativeOrAbsolute);
            }
            else if (AdCmdPresetSet.NoPresetName.Equals(name, StringComparison.CurrentCultureIgnoreCase))
            {
                this.PresetId = "750F72AD-C960-4A64-B60F-623F6301144E";
            }
            else
            {
                this.PresetId = UIMItemIDProvider.Provider.GenerateItemId("PRESET_SELECTOR");
            }

            // Must run after PresetId is set, because _CreateObjects copies IsNoPreset into each
            // item and IsNoPreset reads PresetId.
            this._CreateObjects(definitions);
        }

        public bool IsLastUsedPreset
        {
            get
            {
                return "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4".Equals(PresetId, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        public bool IsNoPreset
        {
            get
            {
                return "750F72AD-C960-4A64-B60F-623F6301144E".Equals(PresetId, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        public bool IsSyncPreset
        {
            get
            {
                return "9FDDC34C-8FD3-4E28-A338-680F363B3D82".Equals(PresetId, StringComparison.CurrentCultureIgnoreCase);
            }
        }
        /// <summary>
        /// Disposes the core.
        /// </summary>
        public void DisposeCore()
        {
            // After this the item list is null. ApplyToControl then returns false,
            // CompareToControl returns true, and the other item operations do nothing.
            if (_PresetItems != null)
            {
                _PresetItems.ForEach(x =>
                {
                    x.DisposeCore();
                });
                _PresetItems.Clear();
                _PresetItems = null;
            }
        }

        /// <summary>
        /// Turn a preset into controls.
        /// </summary>
        /// <returns>
        /// True if successful 
        /// </returns>
        internal bool ApplyToControl()
        {
            if (_PresetItems == null)
            {
                return false;
            }

            // TrueForAll stops at the first item that fails, so the items after it are not
            // applied.
            return _PresetItems.TrueForAll(x => x.ApplyToControl());
        }

        /// <summary>
        /// See if a preset equals a group of controls.
        /// </summary>
        /// <returns>
        /// True if stored and displayed.
        /// </returns>
        internal bool CompareToControl()
        {
            if (_PresetItems == null)
            {
                // With no items there is nothing that can differ, so the preset counts as
                // matching.
                return true;
            }

            return _PresetItems.TrueForAll(x => x.CompareToControl());
        }

        /// <summary>
        /// Turn control values to a preset.
        /// </summary>
        internal void SaveToPreset()
        {
            if (_PresetItems == null)
            {
                return;
            }

            _PresetItems.ForEach(x => x.SaveToPreset());
        }

        /// <summary>
        /// Turn a group of preset items to controls.
        /// </summary>
        /// <param name="buffer">
        /// AdCmdPreset which contains a collection of preset items.
        /// </param>
        internal void FlushToPreset(AdCmdPreset buffer)
        {
            if (_PresetItems == null || buffer._PresetItems == null)
            {
                return;
            }

            // Items are matched by PersistKey, not by position. Buffer items with no match are
            // ignored.
            buffer._PresetItems.ForEach(
                x =>
                    {
                        PresetItem item;
                        item = _PresetItems.FirstOrDefault(y => y.Definition.PersistKey == x.Definition.PersistKey);
                        if (item != null)
                        {
                            item.Flush(x);
                        }
                    });
        }

        /// <summary>
        /// Gets a value indicating whether At least one item is valid. Used to judge whether an AdCmdPreset is
        /// empty. For example, when a PresetSet wants to store an AdCmdPreset without any preset item valid
        /// (Used or Finite), the AdCmdPreset should be ignored. 
        /// </summary>
        internal bool IsValid
        {
            get
            {
                if (_PresetItems != null)
                {
                    foreach (PresetItem item in _PresetItems)
                    {
                        // Only eUsed counts. A preset with no used item is treated as empty.
                        if (item.Status == PresetItem.ItemStatus.Valid)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Creates the objects.
        /// </summary>
        /// <param name="definitions">The definition Container.</param>
        private void _CreateObjects(IList<PresetDefinition> definitions)
        {
            // Runs only once. A second call keeps the existing items.
            if (_PresetItems != null)
            {
                return;
            }

            _PresetItems = new List<PresetItem>();
            foreach (PresetDefinition definition in definitions)
            {
                PresetItem item;
                item = definition.CreatePresetItem();
                item.IsNoPreset = IsNoPreset;
                _PresetItems.Add(item);
            }
        }

        /// <summary>
        /// Reads the native.
        /// </summary>
        /// <param name="node">The node.</param>
        private void _ReadNative(IPersistDepot node)
        {
            // Any failure, such as a missing or unparsable time, stops reading at that point.
            // Fields already read keep their new values and later ones keep their old ones.
            // ADPName is read last, so a bad time also leaves it unread.
            try
            {
                Name = node.GetProperty(PRESET_NAME);
                PresetId = node.GetProperty(PRESET_ID);
                if (IsLastUsedPreset)
                {
                    ImageUri = new Uri("/AdUIModel;component/Resources/Icon/Preset_LastUsed.xaml", UriKind.RelativeOrAbsolute);
                }
                // IsNoPreset is copied to the items again because PresetId has just changed.
                _PresetItems.ForEach(x =>
                {
                    x.IsNoPreset = IsNoPreset;
                });

                MruTime = DateTime.Parse(node.GetProperty(LAST_USED)); //MRU
                MrmTime = DateTime.Parse(node.GetProperty(LAST_MOD)); //MRM

                // now only have ADP Name for builtin
                if (IsBuiltIn)
                {
                    ADPName = node.GetProperty(PRESET_ADP_NAME);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the native.
        /// </summary>
        /// <param name="node">The node.</param>
        private void _WriteNative(IPersistDepot node)
        {
            node.SetProperty(PRESET_NAME, Name);
            node.SetProperty(PRESET_ID, PresetId);
            // Times are written to the second. A reloaded time can therefore differ from the
            // in-memory value by up to a second, and assigning it raises a change notification.
            node.SetProperty(LAST_USED, MruTime.ToString("yyyy-MM-dd HH:mm:ss"));
            node.SetProperty(LAST_MOD, MrmTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Gets or sets the Name of a preset. It's set when a preset is created. 
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                // Changes to letter case alone are ignored and raise no notification.
                if (!_Name.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                {
                    _Name = value;
                    // Notification names are the persistence tag constants, which equal the
                    // property names.
                    _NotifyPropertyChanged(PRESET_NAME);
                }
            }
        }

        /// <summary>
        /// Gets or sets Uri is specified when a preset is created. It's either local uri or packaged uri(e.g.,Icons.xaml). 
        /// Specify the image to a geometry.
        /// </summary>
        public Uri ImageUri
        {
            get
            {
                return _ImageUri;
            }

            set
            {
                _ImageUri = value;
                _NotifyPropertyChanged(PRESET_IMAGE);
            }
        }

        /// <summary>
        /// Instance guuid for the preset.
        /// </summary>
        public string PresetId { get; private set; }

        /// <summary>
        /// Gets or sets the time of last-edit preset. 
        /// </summary>
        public DateTime MrmTime
        {
            get
            {
                return _MrmTime;
            }

            set
            {
                if (_MrmTime != value)
                {
                    _MrmTime = value;
                    _NotifyPropertyChanged(AdCmdPreset.LAST_MOD);
                }
            }
        }

        /// <summary>
        /// Gets or sets the time of last-used preset, which are operated by ADP. 
        /// </summary>
        public DateTime MruTime
        {
            get
            {
                return _MruTime;
            }

            set
            {
                if (_MruTime != value)
                {
                    _MruTime = value;
                    _NotifyPropertyChanged(AdCmdPreset.LAST_USED);
                }
            }
        }

        /// <summary>
        /// Specify whether a preset is built in.
        /// </summary>
        public bool IsBuiltIn { get; private set; }

        public string ADPName { get; private set; }

        /// <summary>
        /// if highlightNewt should be highlighted
        /// </summary>
        public Visibility HighlightNew
        {
            get
            {
                return _HighlightNew;
            }
            set
            {
                if (_HighlightNew != value)
                {
                    _HighlightNew = value;
                    _NotifyPropertyChanged(HighlightPropertyName);
                }
            }
        }

        /// <summary>
        /// customized preset are the same is two presets have the same value of preset items, 
        /// preset become HighlightNew, diff with use defined preset
        /// </summary>
        /// <param name="rhs"> The right object </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool ValueEquals(AdCmdPreset rhs)
        {
            // Items are compared by position. rhs needs at least as many items as this preset, in
            // the same order.
            for (int i = this._PresetItems.Count, j = 0; j < i; j++)
            {
                if (this._PresetItems[j].ValueEqual(rhs._PresetItems[j]) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Read a preset from a XmlNode.
        /// </summary>
        /// <param name="node">
        /// Specify the XmlNode in a persistdepot. 
        /// </param>
        public void Read(IPersistDepot node, MigrateContext context)
        {
            // Native properties are read first, so PresetId, and with it IsNoPreset, is known
            // before the items are read.
            _ReadNative(node);

            // read a serials of preset items.
            if (_PresetItems == null)
            {
                return;
            }

            _PresetItems.ForEach(
                x =>
                    {
                        // An item without a child depot keeps its current values. Migration runs
                        // only when a context is given, and only after the item's own read.
                        IPersistDepot depot = node.GetChild(x.Definition.PersistKey);
                        if (depot != null)
                        {
                            x.Read(depot);

                            if (context != null)
                            {
                                x.MigrateUp(context);
                            }

                            depot = null;
                        }
                    });
        }

        /// <summary>
        /// Write a preset into a XmlNode.
        /// </summary>
        /// <param name="node">
        /// Specify the XmlNode in a persistdepot. 
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        public void Write(IPersistDepot node, MigrateContext context)
        {
            // The context is not used when writing. Every item writes into the same node.
            _WriteNative(node);

            // write a serials of preset items
            if (_PresetItems == null)
            {
                return;
            }

            _PresetItems.ForEach(x => x.Write(node));
        }

        /// <summary>
        /// write all the preset items to xmle
        /// </summary>
        /// <param name="node"></param>
        public void WriteForValidation(IPersistDepot node)
        {
            // Write this work, but not create depot for each preset item.
            node.SetProperty(PRESET_NAME, Name);
            // Unlike Write, this writes no times.
            node.SetProperty(PRESET_ID, PresetId);

            if (_PresetItems == null)
            {
                return;
            }

            _PresetItems.ForEach(x => x.Write(node));
        }

        #region INotifyPropertyChanged Members

        /// <summary>Occurs when [property changed].</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="props">The props.</param>
        protected void _NotifyPropertyChanged(params string[] props)
        {
            if (PropertyChanged != null)
            {
                foreach (string s in props)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(s));
                }
            }
        }
        #endregion

        #region ADS-MPD improvement new members

        public AdCmdPresetSet.EPresetState State
        {
            get
            {
                return _State;
            }
            set
            {
                if(_State == value)
                {
                    return;
                }
                _State = value;
                // IsSelectable is derived from State, so its name is the one notified.
                _NotifyPropertyChanged(IS_SELECTABLE);
            }
        }

        public bool         IsSelectable
        {
            get
            {
                return (_State == AdCmdPresetSet.EPresetState.eNormal);
            }
        }

        public string ToolTip
        {
            get
            {
                // Kept in _StateDetail, where the tooltip starts as an empty string.
                return _StateDetail.Tooltip;
            }
            set
            {
                if (value == _StateDetail.Tooltip)
                {
                    return;
                }
                _StateDetail.Tooltip = value;
                _NotifyPropertyChanged(TOOLTIP);
            }
        }
        #endregion
    }
}
