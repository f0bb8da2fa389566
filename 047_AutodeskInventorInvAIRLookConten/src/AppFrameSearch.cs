/*
 * A WPF search box control that shows its results in a popup split into two stacked lists: command
 * matches on top and AKN results below. Typing asks Manager to load results and opens the popup.
 * The lists are bound to Manager.CommandsResults and Manager.BeehiveResults, and each change to
 * them switches between the list and its "not found" panel and resizes the grid.
 * NotifyCommandResult and NotifyAKNResult write the hit counts into the labels, and
 * NotifyAKNResult also rebuilds clickable category filters in the "root" panel. OnApplyTemplate
 * has to run before the other members, because it fetches every template part and wires every
 * handler.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;
using Autodesk.Inventor.InvRibbonUIResources;
using System.Windows.Media.Animation;

namespace Autodesk.Inventor.InvAIRLookContent
{
    // Each name listed here is fetched with Template.FindName in OnApplyTemplate, which also
    // fetches PART_TextBox. A part that is missing from the template leaves its field null, and
    // the first handler hookup on that field throws.
    [TemplatePart(Name = "PART_TextBoxPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_AKNListBox", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_CommandsListBox", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_CommandsWarning", Type = typeof(DockPanel))]
    [TemplatePart(Name = "PART_CommandsSearching", Type = typeof(DockPanel))]
    [TemplatePart(Name = "PART_AKNWarning", Type = typeof(DockPanel))]
    [TemplatePart(Name = "PART_AKNLoading", Type = typeof(DockPanel))]
    [TemplatePart(Name = "PART_AKNOffline", Type = typeof(DockPanel))]
    [TemplatePart(Name = "PART_CommandsHeader", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_AKNHeader", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_SeeSawGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_AllButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_CommandsButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_LearnAndExploreButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_TrainingButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_TroubleshootingButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_CommandsExpanded", Type = typeof(System.Windows.Shapes.Path))]
    [TemplatePart(Name = "PART_CommandsReduced", Type = typeof(System.Windows.Shapes.Path))]
    [TemplatePart(Name = "PART_AKNExpanded", Type = typeof(System.Windows.Shapes.Path))]
    [TemplatePart(Name = "PART_AKNReduced", Type = typeof(System.Windows.Shapes.Path))]
    public class AppFrameSearch : Control, IGetCurrentQueryText
    {
        private const int _commandItemHeight = 30;

        private const double COMMAND_ITEM_HEIGHT = 30;
        // Fixed pixel heights that ResetHeights gives to the separator and header rows of the
        // see-saw grid; AKN_ITEM_HEIGHT plus 5 is the per-item fallback height in
        // GetActualAKNHeight.
        private const double HEADER_HEIGHT = 20;
        private const double AKN_ITEM_HEIGHT = 60;
        private const double SEPARATOR_ITEM_HEIGHT = 5;
        private const double NARROW_SEPARATOR_HEIGHT = 3;

        // MIN_AKNLISTBOX_SPACES is both the cap on AKN rows when the commands area is the bigger
        // one and the row count used when the AKN list is empty; AKN_LISTBOX_SIZE divides the
        // list's measured height to estimate one item's height.
        private const int MIN_AKNLISTBOX_SPACES = 2;
        private const int AKN_LISTBOX_SIZE = 10;

        private Popup mPopup;
        private TextBox TextBox;

        private ListBox mAKNListBox;
        private ListBox mCommandsListBox;
        private DockPanel mCommandsWarning;
        private DockPanel mCommandsSearching;
        private DockPanel mAKNWarning;
        private DockPanel mAKNLoading;
        private DockPanel mAKNOffline;

        private Grid mSeeSawGrid;
        private Grid mCommandsHeader;
        private Grid mAKNHeader;

        // True while the lower AKN area is the expanded one. SeeSaw flips it, and Popup_Closed
        // sets it back to true directly.
        private bool _aknAreaBigger = false;
        // Set only while Popup_Closed clears the text, so that TextChanged skips starting a new
        // search and reopening the popup.
        private bool _clearingTextOnPopupClosed = false;

        static AppFrameSearch()
        {
            // Makes the control take its default template from the theme style keyed by its own
            // type, which is where all the PART_ elements come from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AppFrameSearch), new FrameworkPropertyMetadata(typeof(AppFrameSearch)));


        }
        // Reads the live query text; TextBox is null until the template has been applied, so a
        // call before that throws.
        public string GetCurrentQueryText()
        {
            return TextBox.Text;
        }
        public AppFrameSearch()
        {
            // Template bindings then resolve against the control itself, for example the Manager
            // property.
            this.DataContext = this;
            // The manager receives this control as its back reference; the filter map has to exist
            // before OnApplyTemplate, because CleanTopNav clears it.
            Manager = new AppFrameSearchManager(this);
            mTopNavFilters = new Dictionary<TextBlock, string>();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            TextBox = Template.FindName("PART_TextBox", this) as TextBox;
            TextBox.TextChanged += TextBox_TextChanged;
            TextBox.KeyDown += TextBox_KeyDown;
            TextBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            TextBox.KeyUp += TextBox_KeyUp;
            TextBox.IsVisibleChanged += TextBox_IsVisibleChanged;//Since Inventor12 will not pass lost focus information to SharedRibbon we listen for TextBox visibility changes
            // Registered with handledEventsToo set to true so mouse down is still seen after the
            // TextBox has handled it; the flag lets Popup_Closed keep the query when the popup
            // closes because of a press inside the text box.
            TextBox.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(TextBox_MouseDown), true);
            TextBox.AddHandler(UIElement.PreviewMouseUpEvent, new MouseButtonEventHandler(TextBox_PreviewMouseUp), true);
            mIsMouseDownTextBox = false;

            mPopup = Template.FindName("PART_TextBoxPopup", this) as Popup;
            // The popup is anchored directly below the text box.
            mPopup.PlacementTarget = TextBox;
            mPopup.Placement = PlacementMode.Bottom;
            mPopup.Closed += Popup_Closed;

            mCommandsListBox = Template.FindName("PART_CommandsListBox", this) as ListBox;
            mCommandsListBox.KeyDown += ItemList_KeyDown;
            ((System.Collections.Specialized.INotifyCollectionChanged)mCommandsListBox.Items).CollectionChanged += mCommandsListBox_CollectionChanged;

            mAKNListBox = Template.FindName("PART_AKNListBox", this) as ListBox;
            mAKNListBox.KeyDown += ItemList2_KeyDown;
            // handledEventsToo is set to true because list items mark mouse down as handled when
            // they select, and ItemList2_MouseDown still has to run after that.
            mAKNListBox.AddHandler(MouseDownEvent, new MouseButtonEventHandler(ItemList2_MouseDown), true);
            ((System.Collections.Specialized.INotifyCollectionChanged)mAKNListBox.Items).CollectionChanged += mAKNListBox_CollectionChanged;

            //load items source from here
            Binding commands_Results = new Binding("Manager.CommandsResults");
            commands_Results.Source = this;
            // ItemsSource cannot be set while Items holds directly added content, so any such
            // content is removed before the binding is attached.
            mCommandsListBox.Items.Clear();
            mCommandsListBox.SetBinding(ListBox.ItemsSourceProperty, commands_Results);

            Binding aknResults = new Binding("Manager.BeehiveResults");
            aknResults.Source = this;
            mAKNListBox.SetBinding(ListBox.ItemsSourceProperty, aknResults);

            mCommandsWarning = Template.FindName("PART_CommandsWarning", this) as DockPanel;
            mCommandsSearching = Template.FindName("PART_CommandsSearching", this) as DockPanel;

            mCommandsExpanded = Template.FindName("PART_CommandsExpanded", this) as System.Windows.Shapes.Path;
            mCommandsReduced = Template.FindName("PART_CommandsReduced", this) as System.Windows.Shapes.Path;

            mAKNWarning = Template.FindName("PART_AKNWarning", this) as DockPanel;
            mAKNLoading = Template.FindName("PART_AKNLoading", this) as DockPanel;
            mAKNOffline = Template.FindName("PART_AKNOffline", this) as DockPanel;

            mAKNExpanded = Template.FindName("PART_AKNExpanded", this) as System.Windows.Shapes.Path;
            mAKNReduced = Template.FindName("PART_AKNReduced", this) as System.Windows.Shapes.Path;

            mCommandsButton = Template.FindName("PART_CommandsButton", this) as TextBlock;
            mCommandsButton.PreviewMouseDown += CommandsButton_PreviewMouseDown;

            mAllButton = Template.FindName("PART_AllButton", this) as TextBlock;
            mAllButton.PreviewMouseDown += AllButton_PreviewMouseDown;
            
            mCommandsHeader = Template.FindName("PART_CommandsHeader", this) as Grid;
            mCommandsHeader.PreviewMouseDown += SeeSaw_PreviewMouseDown;

            mAKNHeader = Template.FindName("PART_AKNHeader", this) as Grid;
            mAKNHeader.PreviewMouseDown += SeeSaw_PreviewMouseDown;

            mSeeSawGrid = Template.FindName("PART_SeeSawGrid", this) as Grid;

            // Set to false so that SeeSaw's toggle leaves it true: the popup starts with the AKN
            // area expanded, and the icons and heights are set once.
            _aknAreaBigger = false;
            SeeSaw();

            // Starting with zero counts puts "(0)" in both labels, shows the not-found panels and
            // builds no filters until real results arrive.
            NotifyCommandResult(0);
            NotifyAKNResult(0, null);
        }

        // Returns false before the template is applied instead of throwing.
        public bool GetKeepingKeyboardFocus()
        {
            if (TextBox == null) return false;
            return TextBox.IsKeyboardFocused;
        }

        // Requires at least one item, which every caller checks. The chosen item is scrolled into
        // view so its container is generated before it is focused; focusing the item
        // keeps arrow keys working inside the list.
        private void MoveFocusToListBox(ListBox lb, bool atEnd)
        {
            lb.Focus();
            lb.SelectedIndex = atEnd ? lb.Items.Count - 1 : 0;
            lb.ScrollIntoView(lb.Items[lb.SelectedIndex]);
            // UpdateLayout makes the ListBox create the item containers now, so ContainerFromIndex
            // can return the item; without it the container can still be null, and focus then
            // stays on the ListBox. For example, with atEnd true and 4 items, index 3 is selected
            // and focused.
            lb.UpdateLayout();
            var container = lb.ItemContainerGenerator.ContainerFromIndex(lb.SelectedIndex) as ListBoxItem;
            if (container != null)
                container.Focus();
        }

        // The preview stage runs before the TextBox's own key handling. Up, Down, PageUp and
        // PageDown all enter a list at its first item, and the commands list wins when it has
        // items. Tab moves focus to the All label without marking the key as handled.
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.PageUp:
                case System.Windows.Input.Key.PageDown:
                    {
                        if (mCommandsListBox.Items.Count > 0)
                        {
                            MoveFocusToListBox(mCommandsListBox, false);
                            e.Handled = true;
                        }
                        else if (mAKNListBox.Items.Count > 0)
                        {
                            MoveFocusToListBox(mAKNListBox, false);
                            e.Handled = true;
                        }
                    }
                    break;
                case System.Windows.Input.Key.Up:
                case System.Windows.Input.Key.Down:
                    {
                        if (mCommandsListBox.Items.Count > 0)
                        {
                            MoveFocusToListBox(mCommandsListBox, false);
                            e.Handled = true;
                        }
                        else if (mAKNListBox.Items.Count > 0)
                        {
                            MoveFocusToListBox(mAKNListBox, false);
                            e.Handled = true;
                        }
                    }
                    break;
                case System.Windows.Input.Key.Tab:
                    mAllButton.Focus();
                    break;
            }
            
        }

        // Enter acts like clicking the All label (a null category). Escape only closes the popup,
        // and Popup_Closed then clears the query unless a press in the text box is in progress.
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Enter:
                    {
                        Manager.HitCategory(null);
                        mPopup.IsOpen = false;
                        e.Handled = true;
                        break;
                    }
                case System.Windows.Input.Key.Escape:
                    {
                        mPopup.IsOpen = false;
                        e.Handled = true;
                        break;
                    }
                default:
                    break;
            }
        }

        // Enter and Space key-ups are marked handled here so they stop at the search box.
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Enter:
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Space:
                    e.Handled = true;
                    break;
            }
        }

        // Closing the popup also runs the Popup_Closed cleanup, so the query and filters are reset
        // when the box is hidden.
        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (TextBox.IsVisible == false)
            {
                mPopup.IsOpen = false;
            }
        }

        private void TextBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            mIsMouseDownTextBox = true;
        }

        private void TextBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            mIsMouseDownTextBox = false;
        }

        // Skipped while the mouse is down in the text box, so clicking into the box keeps the
        // query. Otherwise the text is cleared under the guard flag, because TextChanged fires
        // inside that assignment. The AKN area is then marked as the bigger one, the manager's
        // timer is stopped and the filter labels are removed.
        private void Popup_Closed(object sender, EventArgs e)
        {
            if (false == mIsMouseDownTextBox)
            {
                _clearingTextOnPopupClosed = true;
                TextBox.Text = string.Empty;
                _clearingTextOnPopupClosed = false;

                _aknAreaBigger = true;
                Manager.StopDispatchTimer();

                var root = Template.FindName("root", this) as WrapPanel;
                CleanTopNav(root);
            }
        }

        // Acts only on keys raised by a list item. Enter closes the popup and passes the list's
        // SelectedValue to the manager. Down or PageDown on the last command crosses to the first
        // AKN item; for example, with 3 commands, pressing Down at index 2 moves on. Up or PageUp
        // on the first AKN item crosses to the last command.
        private void Helper_KeyDown(object sender, KeyEventArgs e, bool commandsList)
        {
            if (e.OriginalSource is ListBoxItem)
            {
                ListBoxItem drv = e.OriginalSource as ListBoxItem;
                switch (e.Key)
                {
                    case Key.Enter:
                        if (drv != null)
                        {
                            mPopup.IsOpen = false;
                            if (commandsList)
                                Manager.CommandSelected(mCommandsListBox.SelectedValue);
                            else
                                Manager.HitSelected(mAKNListBox.SelectedValue);
                            e.Handled = true;
                        }
                        break;
                    case Key.Escape:
                        mPopup.IsOpen = false;
                        e.Handled = true;
                        break;

                    case Key.Down:
                    case Key.PageDown:
                        if (commandsList && mCommandsListBox.SelectedIndex == mCommandsListBox.Items.Count - 1)
                        {
                            if (mAKNListBox.Items.Count > 0)
                            {
                                MoveFocusToListBox(mAKNListBox, false);
                            }
                        }
                        break;

                    case Key.Up:
                    case Key.PageUp:
                        if (!commandsList && mAKNListBox.SelectedIndex == 0)
                        {
                            if (mCommandsListBox.Items.Count > 0)
                            {
                                MoveFocusToListBox(mCommandsListBox, true);
                            }
                        }
                        break;
                }
            }
        }

        private void ItemList_KeyDown(object sender, KeyEventArgs e)
        {
            Helper_KeyDown(sender, e, true);
        }

        private void ItemList2_KeyDown(object sender, KeyEventArgs e)
        {
            Helper_KeyDown(sender, e, false);
        }

        // The middle button is ignored. A click opens a hit only when it lands on a Run, that is,
        // on text inside the item; a click elsewhere on the item just selects it. The hit opened
        // is the list's current SelectedValue.
        private void ItemList2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(Mouse.MiddleButton == MouseButtonState.Pressed)
            {
                return;
            }
            if (e.OriginalSource is System.Windows.Documents.Run)
            {
                Manager.HitSelected(mAKNListBox.SelectedValue);
                mPopup.IsOpen = false;
                e.Handled = true;
            }
        }

        // Non-empty text asks the manager to load results and opens the popup. Empty text closes
        // the popup, and the Popup_Closed cleanup follows.
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_clearingTextOnPopupClosed)
            {
                bool isPopupOpen = true;
                if (TextBox.Text.Length > 0)//search bar trigger -> [0,inf]
                {
                    Manager.LoadItemsSource();
                    isPopupOpen = true;
                }
                else isPopupOpen = false;

                mPopup.IsOpen = isPopupOpen;
                e.Handled = true;
            }
        }

        // Runs only while the popup is open. Heights are recomputed first, then the list or its
        // "not found" panel is shown, and the searching indicator is hidden. The scrollbar shows
        // only when the commands area is the bigger one and there are more than 5 items.
        private void mCommandsListBox_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (mPopup.IsOpen)
            {
                ResetHeights();
                if (mCommandsListBox.Items.Count == 0)
                {
                    //part of "not found" Warning display
                    mCommandsListBox.Visibility = Visibility.Collapsed;
                    mCommandsWarning.Visibility = Visibility.Visible;
                }
                else
                {
                    mCommandsListBox.Visibility = Visibility.Visible;
                    mCommandsWarning.Visibility = Visibility.Collapsed;
                    if (!_aknAreaBigger && mCommandsListBox.Items.Count > 5)
                        mCommandsListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
                    else mCommandsListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                }
                mCommandsSearching.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Called from SearchHandler to set the number of hits. Number could be zero so we need to show this in the UI
        /// </summary>
        /// <param name="numberOfHits"></param>
        public void NotifyCommandResult(int numberOfHits)
        {
            // Builds "<localized Commands> (n)"; for example, 7 hits give the resource text
            // followed by " (7)". Zero hits show the warning panel even while the popup is closed.
            StringBuilder button_text = new StringBuilder();
            button_text.Append(ResourceModules.StringResources["SearchResult_Commands"]);
            button_text.Append(" (");
            button_text.Append(numberOfHits);
            button_text.Append(")");

            mCommandsButton.Text = button_text.ToString();

            if (numberOfHits == 0)
            {
                mCommandsWarning.Visibility = Visibility.Visible;
                mCommandsListBox.Visibility = Visibility.Collapsed;
                mCommandsSearching.Visibility = Visibility.Collapsed;
                ResetHeights();
            }
        }

        // Same switching as for the commands list; the loading and offline panels are hidden once
        // any AKN result change arrives.
        private void mAKNListBox_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (mPopup.IsOpen)
            {
                ResetHeights();
                if (mAKNListBox.Items.Count == 0)
                {
                    //part of "not found" Warning display
                    mAKNListBox.Visibility = Visibility.Collapsed;
                    mAKNWarning.Visibility = Visibility.Visible;
                }
                else
                {
                    mAKNListBox.Visibility = Visibility.Visible;
                    mAKNWarning.Visibility = Visibility.Collapsed;
                }
                mAKNLoading.Visibility = Visibility.Collapsed;
                mAKNOffline.Visibility = Visibility.Collapsed;
            }
        }

        // The first two children stay in the panel, and only the added filter labels go. Their
        // handlers are removed before the elements are. For example, with 5 children, the handlers
        // on indices 2 to 4 are removed, then RemoveRange(2, 3).
        private void CleanTopNav(WrapPanel topNav) {
            if (topNav.Children.Count > 2) {
                for (int i = 2; i < topNav.Children.Count; i++) {
                    topNav.Children[i].PreviewMouseDown -= TopNav_PreviewMouseDown;
                }
                topNav.Children.RemoveRange(2, topNav.Children.Count - 2);
            }

            mTopNavFilters.Clear();
        }

        /// <summary>
        /// Converts keys passed on by search server to strings in the resource file
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string ConvertContentGroup(string key)
        {
            // Maps the content group keys known here to localized text; any other key is shown as
            // it is.
            switch (key)
            {
                case "Getting Started":
                    return ResourceModules.StringResources["SearchResult_GettingStarted"];
                case "Getting Started Guide":
                    return ResourceModules.StringResources["SearchResult_GettingStartedGuide"];
                case "Learn & Explore":
                    return ResourceModules.StringResources["SearchResult_LearnExplore"];
                case "Troubleshooting":
                    return ResourceModules.StringResources["SearchResult_Troubleshooting"];
                case "Installation & Deployment":
                    return ResourceModules.StringResources["SearchResult_InstallationDeployment"];
                case "Developer's Documentation":
                    return ResourceModules.StringResources["SearchResult_DevelopersDocumentation"];
                default:
                    return key;
            }
        }

        // Produces a label such as "<localized group> (12)"; FindResource throws if the
        // TextBlockFacetStyle resource cannot be found.
        private TextBlock createTopNavTextBlock(string value, int numHits)
        {
            TextBlock tb = new TextBlock();

            StringBuilder button_text = new StringBuilder();
            button_text.Append(ConvertContentGroup(value));
            button_text.Append(" (");
            button_text.Append(numHits);
            button_text.Append(")");

            tb.Text = button_text.ToString(); ;
            tb.Style = (Style)this.FindResource("TextBlockFacetStyle");
            return tb;
        }

        /// <summary>
        /// Called from SearchHandler to set the number of hits. Number could be zero so we need to show this in the UI
        /// </summary>
        /// <param name="numberOfHits"></param>
        public
            void NotifyAKNResult(int numberOfHits, AKNFacet[] bins)
        {
            // A negative count means the offline state: the label is just the All text with no
            // count, and the offline panel shows. Zero shows the not-found panel. A positive count
            // leaves visibility to the AKN collection-change handler. The filters are rebuilt from
            // scratch on every call, and only facets of type ADSKContentGroup get a label; each
            // label maps to the raw facet value, not its localized text.
            StringBuilder button_text = new StringBuilder();
            button_text.Append(ResourceModules.StringResources["SearchResult_All"]);
            if (numberOfHits >= 0)
            {
                button_text.Append(" (");
                button_text.Append(numberOfHits);
                button_text.Append(")");
            }
            mAllButton.Text = button_text.ToString() ;
            if (numberOfHits <= 0)
            {
                if (numberOfHits < 0)
                {
                    mAKNWarning.Visibility = Visibility.Collapsed;
                    mAKNOffline.Visibility = Visibility.Visible;
                }
                else
                {
                    mAKNWarning.Visibility = Visibility.Visible;
                    mAKNOffline.Visibility = Visibility.Collapsed;
                }
                mAKNListBox.Visibility = Visibility.Collapsed;
                mAKNLoading.Visibility = Visibility.Collapsed;
                ResetHeights();
            }

            //set filters buttons
            var root = Template.FindName("root", this) as WrapPanel;
            CleanTopNav(root);
            if (bins != null)
            {
                for (int i = 0; i < bins.Length; ++i)
                {
                    AKNFacet bin = bins[i];

                    if (bin.Type == "ADSKContentGroup")
                    {
                        TextBlock tb = createTopNavTextBlock(bin.Value, bin.NDocs);
                        root.Children.Add(tb);
                        tb.PreviewMouseDown += TopNav_PreviewMouseDown;
                        mTopNavFilters[tb] = bin.Value;
                    }
                }
            }

        }

        // The manager is called before the popup closes, while the text box still holds the query,
        // because closing it clears the text.
        private void HitCategory(string category)
        {
            Manager.HitCategory(category);
            mPopup.IsOpen = false;
        }

        // Passes the literal category "Commands"; the All label passes null instead.
        private void CommandsButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            HitCategory("Commands");
            e.Handled = true;
        }

        private void AllButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            HitCategory(null);
            e.Handled = true;
        }

        // The sender has to be a label registered in mTopNavFilters, otherwise the dictionary
        // indexer throws; a null value is left unhandled.
        private void TopNav_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            string category = mTopNavFilters[(TextBlock)sender];
            if (category != null)
            {
                HitCategory(category);
                e.Handled = true;
            }

        }

        // Flips which area is expanded and swaps each area's expanded and reduced arrow icons to
        // match, then resizes the grid.
        private void SeeSaw()
        {
            _aknAreaBigger = !_aknAreaBigger;
            if (_aknAreaBigger)
            {
                mCommandsReduced.Visibility = Visibility.Visible;
                mCommandsExpanded.Visibility = Visibility.Collapsed;

                mAKNReduced.Visibility = Visibility.Collapsed;
                mAKNExpanded.Visibility = Visibility.Visible;
            }
            else
            {
                mCommandsReduced.Visibility = Visibility.Collapsed;
                mCommandsExpanded.Visibility = Visibility.Visible;

                mAKNReduced.Visibility = Visibility.Visible;
                mAKNExpanded.Visibility = Visibility.Collapsed;
            }
            ResetHeights();
        }

        // A measured per-item height (ActualHeight / 10) is used once the list has been laid out
        // and more than 2 rows are wanted. Otherwise each row gets 60 + 5. For example,
        // ActualHeight 400 with 4 rows gives 40 × 4 = 160, and 2 rows always give 130.
        private GridLength GetActualAKNHeight(int spaces)
        {
            double itemAKNHeight = mAKNListBox.ActualHeight / AKN_LISTBOX_SIZE;
            GridLength actual_AKNheight;
            if (itemAKNHeight > 0 && spaces > MIN_AKNLISTBOX_SPACES)
                actual_AKNheight = new GridLength((itemAKNHeight) * spaces);
            else
                actual_AKNheight = new GridLength((AKN_ITEM_HEIGHT + 5) * spaces);

            return actual_AKNheight;
        }

        // Sizes the grid's five rows: the commands list, a separator, the header, a separator and
        // the AKN list. For example, with the commands area bigger and 5 AKN items, the count is
        // capped at 2 and the total is 300 + 3 + 20 + 3 + 130 = 456. With the AKN area bigger and
        // no items, the total is 90 + 3 + 20 + 3 + 130 = 246. The grid needs at least five row
        // definitions.
        private void ResetHeights()
        {
            GridLength row0_size;
            GridLength row1_size = new GridLength(NARROW_SEPARATOR_HEIGHT);
            GridLength row2_size = new GridLength(HEADER_HEIGHT);
            GridLength row3_size = new GridLength(NARROW_SEPARATOR_HEIGHT);
            GridLength row4_size;//from 2 AKN to 10 AKNs

            int numberOfAKNResults = mAKNListBox.Items.Count;

            if (_aknAreaBigger)
            {
                row0_size = new GridLength(90);

                if (numberOfAKNResults == 0) numberOfAKNResults = MIN_AKNLISTBOX_SPACES;
                row4_size = GetActualAKNHeight(numberOfAKNResults);

                mCommandsListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            }
            else
            {
                row0_size = new GridLength(300);

                if (numberOfAKNResults > MIN_AKNLISTBOX_SPACES) numberOfAKNResults = MIN_AKNLISTBOX_SPACES;
                row4_size = GetActualAKNHeight(numberOfAKNResults);

                if (mCommandsListBox.Items.Count > 5)
                    mCommandsListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
                else mCommandsListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            }

            double alltogether = row0_size.Value + row1_size.Value + row2_size.Value + row3_size.Value + row4_size.Value;
            mCommandsListBox.Height = row0_size.Value;
            mSeeSawGrid.Height = alltogether;

            mSeeSawGrid.RowDefinitions[0].Height = row0_size;
            mSeeSawGrid.RowDefinitions[1].Height = row1_size;
            mSeeSawGrid.RowDefinitions[2].Height = row2_size;
            mSeeSawGrid.RowDefinitions[3].Height = row3_size;
            mSeeSawGrid.RowDefinitions[4].Height = row4_size;

            ScrollToTop(mCommandsListBox);
            ScrollToTop(mAKNListBox);
        }

        // Expects the ListBox's first visual child to be a Decorator whose Child is the
        // ScrollViewer; the direct casts throw if the template is built another way.
        private static void ScrollToTop(ListBox box)
        {
            // We cant cast directly to ScrollViewer because the 
            // scrollviewer must be included in a scroll template
            if (box.Items.Count > 0 && VisualTreeHelper.GetChildrenCount(box) > 0)
            {
                var child = (Decorator)VisualTreeHelper.GetChild(box, 0);

                if (child != null)
                {
                    var scroll = (ScrollViewer)child.Child;
                    if (scroll != null)
                    {
                        scroll.ScrollToTop();
                    }
                }
            }
        }
        // Either header toggles the layout, and marking the click handled keeps it from reaching
        // the elements under the header.
        private void SeeSaw_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            SeeSaw();
            e.Handled = true;
        }

        //----------------------------Members----------------------------------------
        public IAppFrameSearchManager Manager { get; set; }
        //-Labels--------
        private TextBlock mAllButton;
        // Labels that act as buttons: their text carries the hit counts, and a click opens the
        // full results for a category.
        private TextBlock mCommandsButton;

        // These are used to switch between views
        private System.Windows.Shapes.Path mCommandsReduced;

        // Only one icon of each pair is visible at a time, set by SeeSaw.
        private System.Windows.Shapes.Path mCommandsExpanded;
        private System.Windows.Shapes.Path mAKNReduced;
        private System.Windows.Shapes.Path mAKNExpanded;

        // Set by mouse down in the text box and cleared at preview mouse up; Popup_Closed reads
        // it.
        private bool mIsMouseDownTextBox;

        // Maps each dynamically added filter label to the facet value it sends as a category;
        // CleanTopNav empties it together with the panel.
        private Dictionary<TextBlock, string> mTopNavFilters;
    }
}
