using Autodesk.UIModel.Util;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Autodesk.UIModel
{
    public sealed class UIMBreadCrumbControl : ItemsControl, IDisposable, IComponentConnector
    {
        private DataTemplate _SeparatorTemplate;
        internal UIMBreadCrumbControl _thisControl;
        private Boolean _contentLoaded;
        private UIMBreadCrumb _crumb = new UIMBreadCrumb();

        public UIMBreadCrumbControl()
        {
            InitializeComponent();

            DataContext = _crumb;
            ItemsSource = _crumb.Items;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _crumb.PropertyChanged += new PropertyChangedEventHandler(_crumb_PropertyChanged);
        }

        public UIMBreadCrumbItem CreateItem(String id, String text, Object tag)
        {
            return _crumb.CreateItem(id, text, tag);
        }

        public UIMBreadCrumbItem CreateItem(String text)
        {
            return _crumb.CreateItem(text);
        }

        public void DestroyItem(UIMBreadCrumbItem item)
        {
            _crumb.DestroyItem(item);
        }

        public DataTemplate SeparatorTemplate
        {
            get
            {
                if (_SeparatorTemplate == null)
                {
                    _SeparatorTemplate = (Resources["DefaultSeparatorTemplate"]) as DataTemplate;
                }

                return _SeparatorTemplate;
            }
            set
            {
                _SeparatorTemplate = value;
            }
        }

        public CmdPanel Owner { get; set; }

        public UIMBreadCrumb Source { get { return _crumb; } }

        private void _crumb_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActiveItem")
            {
                var child = VisualTreeHelper.GetChild(this, 0);
                var subchild = VisualTreeHelper.GetChild(child, 0) as FrameworkElement;
                subchild.InvalidateMeasure();
            }
        }

        private void ToggleButton_Click(Object sender, RoutedEventArgs e)
        {
            FrameworkElement who = sender as FrameworkElement;
            if (who == null) { return; }

            UIMBreadCrumbItem data = who.DataContext as UIMBreadCrumbItem;
            if (data == null || string.IsNullOrEmpty(data.Text)) { return; }

            if (null == Owner) { return; }

            CmdPanelUtility.Helper.HookPanelEvents(Owner);

            ADPUtil.PP_RecordBreadcrumbActivate(Owner, (UIMBreadCrumb)data.Parent);
        }

        /// <summary>
        /// Release resources manually.
        /// </summary>
        public void Dispose()
        {
            if (null != _crumb) _crumb.Dispose();
            _crumb = null;
        }

        [GeneratedCode("PresentationBuildTasks", "10.0.6.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            Uri uriToLoad = new Uri("/AdUIModel;component/uimbreadcrumbcontrol.xaml", UriKind.Relative);
            Application.LoadComponent(this, uriToLoad);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "10.0.6.0")]
        internal Delegate _CreateDelegate(Type delegateType, String handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "10.0.6.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(Int32 connectionId, Object target)
        {
            if (connectionId == 1)
            {
                _thisControl = (UIMBreadCrumbControl)target;
                return;
            }

            _contentLoaded = true;
        }
    }
}
