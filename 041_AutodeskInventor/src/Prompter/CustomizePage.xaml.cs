/*
 * Hosts the list where users customize prompters: each prompter's default response and option,
 * plus a search box, context menus and a design doctor checkbox. The constructor copies the
 * caller's definitions into a dictionary and shows them through a sorted collection view. Set then
 * loads stored settings, GetDirtySettings reports the edited ones and Apply clears their dirty
 * flags. Context menu items invoke a static command that forwards to the current page's
 * _OnResponse or _OnOption, and these change the selected prompter. Typing in the search box
 * starts a timer that applies a filter once input has paused, and Destroy stops that timer and
 * detaches the command.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// Interaction logic for CustomizePage.xaml
    /// </summary>
    public partial class CustomizePage : UserControl
    {
        /// <summary>
        /// View over _Prompters.Values. Its sort and filter decide which rows appear, while the
        /// dictionary itself never changes.
        /// </summary>
        private ICollectionView _Customview;
        /// <summary>
        /// Created on the first keystroke and discarded once a search is applied, so it runs only
        /// while a search is pending.
        /// </summary>
        private DispatcherTimer _TimerStartSearch;
        /// <summary>
        /// Time of the latest keystroke in milliseconds, derived from Stopwatch ticks and compared
        /// with the clock on each timer tick.
        /// </summary>
        private long _LastSearchInputTick;

        /// <summary>
        /// Keyed by prompter id. These copies are what the page edits and what GetDirtySettings
        /// reads.
        /// </summary>
        private Dictionary<string, CustomizeablePrompterDefinition> _Prompters = new Dictionary<string, CustomizeablePrompterDefinition>();
        internal CustomizePage(Dictionary<string, CustomizeablePrompterDefinition> prompters)
        {
            // The static command is built before InitializeComponent, so MenuCommand is already
            // set while the page's markup loads.
            _BuildMenuCommand();
            InitializeComponent();

            foreach (var p in prompters)
            {
                // The three-argument constructor writes the fields directly, so copying raises no
                // dirty notification and leaves IsDirty false. Edits made here never touch the
                // caller's objects.
                _Prompters.Add(p.Key, new CustomizeablePrompterDefinition(p.Value.Definition, p.Value.ResponseValue, p.Value.OptionValue));
            }

            _Customview = CollectionViewSource.GetDefaultView(_Prompters.Values);
            // Sorts by a property path through Definition, so rows appear alphabetically by their
            // option box text.
            _Customview.SortDescriptions.Add(new SortDescription("Definition.OptionBoxText", ListSortDirection.Ascending));
            _PromptersBox.ItemsSource = _Customview;
        }

        /// <summary>
        /// While bInitializing is true, the value changes made by loaded settings and by setting
        /// the checkbox reach FireDirty, which does nothing during initialization. The flag is
        /// always cleared afterwards, so later edits report dirty again.
        /// </summary>
        public void Set(bool bInitializing, IList<IntopPrompterSetting> inputSettings, bool bDonotShowExistingDesignDoctorProblems)
        {
            CustomizeablePrompterDefinition.IsInitializing = bInitializing;
            _SetupInputSettings(inputSettings);
            _DesignDocktorCheckBox.IsChecked = bDonotShowExistingDesignDoctorProblems;
            CustomizeablePrompterDefinition.IsInitializing = false;
        }

        public void Destroy()
        {
            // Clearing the owner stops the shared command from calling into this page. The static
            // field is then emptied, so MenuCommand returns null until another page is built.
            if (_ContextMenuCommand != null)
            {
                _ContextMenuCommand.Cleanup();
                _ContextMenuCommand = null;
            }
            _StopSearchTimer();
        }

        /// <summary>
        /// Get settings that are different from factory settings
        /// </summary>
        public IList<IntopPrompterSetting> GetDirtySettings()
        {
            var settings = new List<IntopPrompterSetting>();

            // Get those prompters that are different from default
            foreach (var kv in _Prompters)
            {
                if (kv.Value.IsDirty)
                {
                    // Helper turns the option value into an index for storage; _SetupInputSettings
                    // uses the reverse helper when settings are loaded.
                    var setting = new IntopPrompterSetting(kv.Key
                        , kv.Value.ResponseValue
                        , Helper.PrompterOptionValueToIndex(kv.Value.OptionValue));
                    settings.Add(setting);
                }
            }
            return settings;
        }
        public bool GetDesignDoctorSetting()
        {
            return _DesignDocktorCheckBox.IsChecked.Value;
        }

        public void Apply()
        {
            foreach (var kv in _Prompters)
            {
                // Only the flags change and the values stay. After Apply, GetDirtySettings returns
                // an empty list until some value changes again.
                kv.Value.IsDirty = false;
            }
        }

        /// <summary>
        /// Check if search text box has keyboard focus
        /// and searches text are cleared
        /// Clear text, then eat ESC.
        /// </summary>
        /// <returns>ESC functionality is eaten or not</returns>
        public bool OnESC()
        {
            // Returns true when the search box has focus and the key was used to clear it; false
            // leaves ESC unhandled here.
            if (_SearchBox.IsFocused)
            {
                _SearchBox.Clear();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Static, so every page shares one command and each newly constructed page replaces it.
        /// The command holds its owner page so menu items can reach instance methods.
        /// </summary>
        private static ContextMenuCommand _ContextMenuCommand;
        private void _BuildMenuCommand()
        {
            _ContextMenuCommand = new ContextMenuCommand(this);
        }

        private class ContextMenuCommand : ICommand
        {
            private readonly Func<bool> _canExecute;
            private CustomizePage _Owner;
            public ContextMenuCommand(CustomizePage owner)
            {
                _Owner = owner;
            }

            public void Cleanup()
            {
                _Owner = null;
            }


            public event EventHandler CanExecuteChanged
            {
                add { if (_canExecute != null) CommandManager.RequerySuggested += value; }
                remove { if (_canExecute != null) CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                // Reports executable only for PrompterItem parameters. Execute then acts on
                // PrompterResponse or PrompterOption values and ignores anything else.
                return parameter is PrompterItem;
            }

            public void Execute(object parameter)
            {
                PrompterResponse response = parameter as PrompterResponse;
                if (response != null)
                {
                    // _Owner is null after Cleanup, so a menu invoked after Destroy does nothing.
                    if (_Owner != null)
                        _Owner._OnResponse(response);
                }
                else
                {
                    PrompterOption option = parameter as PrompterOption;
                    if (option != null)
                    {
                        if (_Owner != null)
                            _Owner._OnOption(option);
                    }
                }

            }
        }


        private void _SetupInputSettings(IList<IntopPrompterSetting> inputSettings)
        {
            foreach (IntopPrompterSetting setting in inputSettings)
            {
                // Get the prompter by ID
                CustomizeablePrompterDefinition prompter;
                // When no prompter has this id, FirstOrDefault over the dictionary yields a
                // default pair whose Key is null if nothing matches, and the IsNullOrEmpty check
                // catches that. A legacy match is skipped when the input also carries a setting
                // under the prompter's current key, so the newer setting wins whatever the list
                // order.
                if (!_Prompters.TryGetValue(setting.Id, out prompter))
                {
                    // Try and find a matching on based on legacy strings.
                    var legacyPrompter = _Prompters.FirstOrDefault(x => LegacySettingsMigrator.Matches(x.Value.Definition, setting.Id));

                    // Only proceed if a legacy prompter is found and it is not suppressed by an existing session setting.
                    if (!string.IsNullOrEmpty(legacyPrompter.Key) && inputSettings.FirstOrDefault(x => x.Id == legacyPrompter.Key) == null)
                        prompter = legacyPrompter.Value;
                }
                    

                // prompter is still null when neither the id nor a legacy id matched, and the
                // setting is then dropped.
                if (prompter != null)
                {
                    // Set the prompters state
                    prompter.ResponseValue = setting.DefaultResponse;
                    prompter.OptionValue = Helper.PrompterOptionIndexToOptionValue(setting.OptionIndex);
                    // Assigning values marks the prompter dirty through its setters. During
                    // initialization that mark is removed, so loaded settings count as the
                    // baseline and not as user edits.
                    if (CustomizeablePrompterDefinition.IsInitializing)
                        prompter.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Returns the page's own dictionary, not a copy, so callers see and can change the edited
        /// state.
        /// </summary>
        internal Dictionary<string, CustomizeablePrompterDefinition> Prompters
        {
            get { return _Prompters; }
        }

        private void _PromptersBox_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ListView v = sender as ListView;
            GridView gridView = v.View as GridView;

            // Column 0 gets whatever width is left after the scroll bar, a 20 unit margin and
            // columns 1 and 2. With a 600 wide list, a 17 wide scroll bar and columns of 150 and
            // 100, it becomes 600 - 17 - 20 - 250 = 313. A list 250 wide would give -37, which is
            // raised to 5.
            double scrollBar = SystemParameters.VerticalScrollBarWidth;
            double extra = 20; //some extra space for firstcolumn
            double realwidth = v.ActualWidth - scrollBar - extra;
            double otherwidth = gridView.Columns[2].Width + gridView.Columns[1].Width;
            double newsize = realwidth - otherwidth;
            if (newsize < 5) // smallest we want
                newsize = 5;

            gridView.Columns[0].Width = newsize;
        }


        private void ResponseMenu_Opened(object sender, RoutedEventArgs e)
        {
            var selected = _PromptersBox.SelectedItems;
            // With nothing selected, every response is disabled. Otherwise a response is enabled
            // only when each selected prompter supports it, so a mixed selection shows only the
            // responses they have in common.
            if (0 == selected.Count)
            {
                foreach (var item in Module.PrompterResponses)
                {
                    item.IsEnabled = false;
                }
            }
            else
            {
                // enable all items or disable all
                foreach (var item in Module.PrompterResponses)
                {
                    item.IsEnabled = selected.OfType<CustomizeablePrompterDefinition>().All(x => x.IsResponseValueSupported(item.Id));
                }
            }

            // Reset override flag
            foreach (var item in Module.PrompterResponses)
            {
                // The menu items are shared between openings, so overrides left from an earlier
                // single selection are cleared on every opening.
                item.MenuTextOverride = null;
            }
            // If only 1 item selected, apply custom Override from context menu item
            if (1 == selected.Count)
            {
                // Override text comes from one definition, so it is applied only when exactly one
                // row is selected. With several rows the default texts are shown.
                CustomizeablePrompterDefinition prompter = selected[0] as CustomizeablePrompterDefinition;
                if (prompter != null)
                {
                    foreach (var item in Module.PrompterResponses)
                    {
                        string Override = prompter.Definition.GetOverriddenResponseText(item.Id);
                        if (!string.IsNullOrEmpty(Override))
                        {
                            item.MenuTextOverride = Override;
                        }
                    }
                }

            }


        }

        private void OptionMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Uses the same enabling rule as the response menu: all options are disabled without a
            // selection, and otherwise an option is enabled only if each selected prompter
            // supports it. Options get no text override.
            var selected = _PromptersBox.SelectedItems;
            if (0 == selected.Count)
            {
                foreach (var item in Module.PrompterOptions)
                {
                    item.IsEnabled = false;
                }
            }
            else
            {
                foreach (var item in Module.PrompterOptions)
                {
                    item.IsEnabled = selected.OfType<CustomizeablePrompterDefinition>().All(x => x.IsOptionValueSupported(item.Id));
                }
            }
        }

        private void ClearSearch_Clicked(object sender, RoutedEventArgs e)
        {
            _SearchBox.Clear();
            // Focus returns to the box so a new search can be typed right away.
            _SearchBox.Focus();
        }



        /// <summary>
        /// Reads the shared static command, which belongs to the most recently constructed page, or
        /// null after Destroy.
        /// </summary>
        public static ICommand MenuCommand
        {
            get { return _ContextMenuCommand; }
        }

        private void _OnResponse(PrompterResponse response)
        {
            // Changes only SelectedItem, the first selected row. The setter raises change events
            // and marks that prompter dirty.
            var prompter = _PromptersBox.SelectedItem as CustomizeablePrompterDefinition;
            if (prompter != null)
            {
                prompter.ResponseValue = response.Id;
            }
        }

        private void _OnOption(PrompterOption option)
        {
            var prompter = _PromptersBox.SelectedItem as CustomizeablePrompterDefinition;
            if (prompter != null)
            {
                prompter.OptionValue = option.Id;
            }
        }

        private void _DesignDocktorCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Routed through FireDirty, so checkbox changes made by Set during initialization are
            // not reported.
            CustomizeablePrompterDefinition.FireDirty();
        }

        private void _DesignDocktorCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CustomizeablePrompterDefinition.FireDirty();
        }

        private void TextBlock_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void TextBlock_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right-click release on the guidance text shows the GuidanceText resource in an
            // information box.
            MessageBox.Show(this.FindResource("GuidanceText").ToString(), ModuleInterface.DefaultTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void _SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Debounce: the timer starts on the first keystroke and polls every 100 ms, while each
            // later keystroke only updates the timestamp.
            if (_TimerStartSearch == null)
            {
                _TimerStartSearch = new DispatcherTimer();
                _TimerStartSearch.Interval = TimeSpan.FromMilliseconds(100); // 10 times per sec minimum
                _TimerStartSearch.Tick += _TimerStartSearch_Tick;
                _TimerStartSearch.Start();
            }
            // Dividing ticks by Frequency / 1000 converts the high-resolution timestamp to
            // milliseconds.
            _LastSearchInputTick = System.Diagnostics.Stopwatch.GetTimestamp() / (System.Diagnostics.Stopwatch.Frequency / 1000);
        }

        private void _TimerStartSearch_Tick(object sender, EventArgs e)
        {
            // Runs the search once more than 500 ms have passed since the last keystroke. If the
            // last key came at 1000 ms, the ticks at 1400 and 1500 wait and the tick at 1600
            // applies the search. The timer is then stopped, so the next keystroke starts a fresh
            // one.
            if (System.Diagnostics.Stopwatch.GetTimestamp() / (System.Diagnostics.Stopwatch.Frequency / 1000) - _LastSearchInputTick > 500)
            {
                _StopSearchTimer();
                string search = _SearchBox.Text;
                if (string.IsNullOrEmpty(search))
                {
                    // An empty search removes the filter and resets each prompter's highlight, so
                    // the full text shows again.
                    _Customview.Filter = null;
                    foreach (var prompter in _Prompters)
                    {
                        prompter.Value.ClearSearch();
                    }
                }
                else
                {
                    // The lambda captures this search string. The view calls Search for every row,
                    // which returns whether the row matches and stores its highlight pieces.
                    _Customview.Filter = (object i) => ((CustomizeablePrompterDefinition)i).Search(search);
                }
            }
        }

        private void _StopSearchTimer()
        {
            // Unhooking Tick and dropping the reference lets _SearchBox_TextChanged create a new
            // timer. With no timer, the call does nothing.
            if (_TimerStartSearch != null)
            {
                _TimerStartSearch.Stop();
                _TimerStartSearch.Tick -= _TimerStartSearch_Tick;
                _TimerStartSearch = null;
            }
        }

    }
}
