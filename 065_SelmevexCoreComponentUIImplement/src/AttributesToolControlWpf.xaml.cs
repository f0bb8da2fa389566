/*
 * Hosts several attribute view models as tabs of a tab control. Each view model gets its own tab,
 * wrapped in an AttributesObjectTypeContainerControlWpf. The tabs are the only store: every lookup
 * reads the view model back out of a tab's content, so every item in the tab control must be a
 * TabItem built by AddViewModel. Selection changes raise ActiveAttributeViewChanged, and
 * HideShowView collapses or restores the tab for an object type id. Unlike the window host,
 * GetUserInput and Close do nothing, and callers bind the apply button to a command.
 */
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for AttributesToolControlWpf.xaml
    /// </summary>
    public partial class AttributesToolControlWpf : System.Windows.Controls.UserControl, IAttributeControlHost
    {
        public AttributesToolControlWpf()
        {
            this.InitializeComponent();

            tabControl.SelectionChanged += TabControl_SelectionChanged;
        }


        public event System.EventHandler<System.EventArgs> ActiveAttributeViewChanged;

        /// <summary>
        /// Raised on every selection change of the tab control, including changes made through the
        /// ActiveAttributeViewModel setter.
        /// </summary>
        void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(ActiveAttributeViewChanged != null)
            {
                ActiveAttributeViewChanged(this, new System.EventArgs());
            }
        }


        System.Windows.Threading.Dispatcher IAttributeControlHost.Dispatcher => Dispatcher;

        IEnumerable<TabItem> Tabs => this.tabControl.Items.Cast<TabItem>();

        static AttributeViewModel GetViewModel(TabItem tab)
        {
            // Throws InvalidCastException if a tab's content is anything other than the container
            // control created in AddViewModel.
            return ((AttributesObjectTypeContainerControlWpf)tab.Content).ViewModel;
        }

        public IEnumerable<AttributeViewModel> GetViewModels()
        {
            return Tabs.Select(GetViewModel);
        }

        public IEnumerable<AttributeViewModel> GetVisibleViewModels()
        {
            // Leaves out tabs collapsed by HideShowView. Where and Select are deferred, so
            // visibility is read again each time the sequence is enumerated.
            return Tabs.Where(tab => tab.Visibility == System.Windows.Visibility.Visible).Select(GetViewModel);
        }

        public void AddViewModel(AttributeViewModel viewModel)
        {
            // The header shows the object type's display name. Adding the same view model twice
            // produces two tabs.
            var header = new TextBlock { Margin = new System.Windows.Thickness(2), Text = viewModel.ObjectTypeDisplayName };
            var attributesObjectTypeContainerControlWpf = new AttributesObjectTypeContainerControlWpf();
            attributesObjectTypeContainerControlWpf.ViewModel = viewModel;


            var tabItem = new TabItem { Header = header, Content = attributesObjectTypeContainerControlWpf };


            this.tabControl.Items.Add(tabItem);
        }

        public void GetUserInput()
        {
        }

        public void Close()
        {
        }

        public void HideShowView(System.Guid objectTypeId, bool show)
        {
            // First throws InvalidOperationException when no tab holds a view model with this
            // object type id; if several tabs match, only the first one changes.
            var tabItem = this.Tabs.First(tab => GetViewModel(tab).ObjectTypeId == objectTypeId);

            tabItem.Visibility = show ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public void BindApplyButton(System.Windows.Input.ICommand applyCommand)
        {
            this.applyButton.Command = applyCommand;
        }


        public bool SupportsClearAction => false;

        public AttributeViewModel ActiveAttributeViewModel
        {
            get
            {
                var tabItem = (TabItem)this.tabControl.SelectedItem;
                // Returns null when no tab is selected, for example before any view model has been
                // added.
                return tabItem != null ? GetViewModel(tabItem) : null;
            }
            set
            {
                // Compares view models with ==. A value that no tab holds sets SelectedItem to
                // null and clears the selection, which raises ActiveAttributeViewChanged if a tab
                // had been selected.
                this.tabControl.SelectedItem = Tabs.FirstOrDefault(ti => GetViewModel(ti) == value);
            }
        }
    }
}
