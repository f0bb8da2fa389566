/*
 * Hosts a UIMToolBar in its own window, showing it, hiding it and reporting drags through the
 * toolbar's root notifications. ShowToolBar binds the toolbar, creates the native handle and hooks
 * its messages before the window appears, and CloseToolBar undoes the binding and closes. A left
 * press anywhere starts a move, and the hook turns the move loop's messages into start, drag and
 * end notifications.
 */
using System.Windows;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    using System;
    using System.Windows.Interop;

    /// <summary>
    /// Interaction logic for UIMToolBarDefaultHost.xaml
    /// </summary>
    public partial class UIMToolBarDefaultHost : UIMWindow.UIMWindowBase
    {
        public enum WindowsMessage
        {
            WM_MOVE = 0x0003,
            WM_MOVING = 0x0216,
            WM_ENTERSIZEMOVE = 0x0231,
            WM_EXITSIZEMOVE = 0x0232,
        }

        /// <summary>
        /// True only between WM_ENTERSIZEMOVE and WM_EXITSIZEMOVE, so moves made outside a user
        /// drag raise no ToolbarDrag.
        /// </summary>
        private bool m_bIsDragging;
        
        public UIMToolBarDefaultHost()
        {
            InitializeComponent();
            InitializeBase();
        }
        internal void ShowToolBar(UIMToolBar source)
        {
            if(source != null)
            {
                UpdateOwner(ModuleInterface.HWND_MainFrame);
                DataContext = source;
                source.PropertyChanged += Toolbar_PropertyChanged;

                // EnsureHandle creates the window handle before Show, so the hook is attached
                // before the shown window receives any message, and the handle is also stored on
                // the toolbar.
                var helper = new WindowInteropHelper(this);
                source.Handle = (ulong)helper.EnsureHandle().ToInt64();
                HwndSource.FromHwnd((IntPtr)source.Handle).AddHook(WndProc);

                Show();
                source.root_Fire_NotifyEvent(EUIMNotifyCode.ToolbarShown, null);
            }
            return;            
        }

        /// <summary>
        /// Mirrors the toolbar's Visibility onto this window whenever the model raises a change for
        /// that property.
        /// </summary>
        private void Toolbar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e != null && e.PropertyName == "Visibility")
            {
                UIMToolBar tb = sender as UIMToolBar;
                if (tb != null)
                {
                    Visibility = tb.Visibility;
                }
            }            
        }

        /// <summary>
        /// The toolbar is read from DataContext before it is cleared, so ToolbarHidden still fires
        /// and the handler is removed; with no toolbar bound, the window still hides and closes.
        /// </summary>
        internal void CloseToolBar()
        {
            UIMToolBar tb = DataContext as UIMToolBar;
            if (tb != null)
            {
                tb.root_Fire_NotifyEvent(EUIMNotifyCode.ToolbarHidden, null);
                tb.PropertyChanged -= Toolbar_PropertyChanged;
            }
            Hide();
            DataContext = null;
            Close();
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove starts the Windows move loop, which sends the size-move messages that
            // WndProc reports.
            DragMove();
        }
        /// <summary>
        /// Never sets handled and always returns zero, so every message also goes on to normal
        /// processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case (int)WindowsMessage.WM_ENTERSIZEMOVE:
                    m_bIsDragging = true;
                    {
                        UIMToolBar tb = DataContext as UIMToolBar;
                        if (tb != null)
                        {
                            tb.root_Fire_NotifyEvent(EUIMNotifyCode.ToolbarStartDrag, null);
                        }
                    }
                    break;
                case (int)WindowsMessage.WM_EXITSIZEMOVE:
                    m_bIsDragging = false;
                    {
                        UIMToolBar tb = DataContext as UIMToolBar;
                        if (tb != null)
                        {
                            tb.root_Fire_NotifyEvent(EUIMNotifyCode.ToolbarEndDrag, null);
                        }
                    }
                    break;

                case (int)WindowsMessage.WM_MOVE:
                case (int)WindowsMessage.WM_MOVING:
                    if (m_bIsDragging)
                    {
                        UIMToolBar tb = DataContext as UIMToolBar;
                        if (tb != null)
                        {
                            tb.root_Fire_NotifyEvent(EUIMNotifyCode.ToolbarDrag, null);
                        }
                    }
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }
    }
}
