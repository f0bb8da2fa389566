/*
 * Manages one HUD window that hosts an rvec item on top of the main frame, and tells the rvec's
 * root when its active state changes. CreateHUDWindow must run before the members that use HUDUI
 * without a null check, such as OnItemActiveStateChanged, SetHUDPosition and the Editor setters.
 * Activating an rvec attaches it to the window. A show request made while no rvec was attached is
 * held in ShowHUDPending and carried out at that point. Changes in active state are announced by
 * firing FloatingRVECActiveIndication, and a position is requested by firing GetHUDPosition.
 * SetHUDPosition centres the window on a given point.
 */
using Autodesk.UIModel.Events;
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.UIMBinding;
using Autodesk.UIModel.Util;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.UIModel.HUD
{
    /// <summary>
    /// Instance returns the controller built by the static constructor, and the window and pending
    /// flag live on that object.
    /// </summary>
    public class HUDController
    {
        private static HUDController _instance;
        private HUDWindow _Window;

        static HUDController()
        {
            _instance = new HUDController();
        }

        public static HUDController Instance
        {
            get { return _instance; }
        }

        public ulong WindowHandle
        {
            // Returns 0 while no window has been created; otherwise the window handle, converted
            // through Int64 to ulong.
            get { return _Window == null ? 0: (ulong)_Window.Handle.ToInt64(); }
        }

        public void OnItemActiveStateChanged(UIMItem item, bool bIsActive)
        {
            /* It's an rvec! We should have the RVEC attaching to the HUD window.
                * Because the HUD UI always accepts the input from the same rvec*/
            if (bIsActive)
            {
                // Only one rvec is active on the window at a time, so an active rvec that is
                // already attached is switched off before the new item is attached.
                if (HUDUI.Data is UIMRvec data && data.IsActive)
                {
                    data.IsActive = false;
                }
                HUDUI.Attach(item);
                HUDUI.EditorSetEnableArrow();
                // A ShowHUDWindow(true) that came in while no rvec was attached is replayed here.
                // That call also fires the active indication, so the else branch fires it only
                // when no show is pending.
                if (ShowHUDPending)
                {
                    ShowHUDWindow(true);
                }
                else
                {
                    _OnActiveIndication(true);
                }
            }
            else
            {
                // The indication reads HUDUI.Data, so it is fired while the item is still
                // attached, before Detach.
                _OnActiveIndication(false);
                HUDUI.Detach(item);
            }
        }

        public void Clear()
        {
            if (_Window != null)
            {
                _OnActiveIndication(false);
                _Window.Detach();
                _Window.Hide();
                _Window.Close();
                _Window = null;
            }
        }

        public bool IsFullySelected()
        {
            return HUDUI != null && HUDUI.IsFullySelected();
        }

        public bool HUDWantsInput()
        {
            // Input is wanted only when an active rvec is attached and the element holding logical
            // focus in the HUD window's focus scope also has keyboard focus. A window with nothing
            // focused inside returns false.
            if (HUDUI?.Data is not UIMRvec rvec) return false;
            if (!rvec.IsActive) return false;
            IInputElement focusedElement = FocusManager.GetFocusedElement(HUDUI);
            if (focusedElement == null) return false;
            return Keyboard.FocusedElement == focusedElement;
        }

        private void _OnActiveIndication(bool isActive)
        {
            // With no rvec attached, a fresh UIMRvec is built so the notification can still be
            // fired. It gets default bindings and, because it has no root, a parent found through
            // CmdPanel.
            if (HUDUI.Data is not UIMRvec rvec)
            {
                rvec = new UIMRvec();
            }

            if (rvec.IsActive != isActive)
            {
                rvec.IsActive = isActive;
            }

            UIMItemBindingUtil.CreateDefaultBindings(rvec);

            if (rvec.GetRoot() == null)
            {
                rvec.Parent = CmdPanel.FindByItem(rvec).CmdPanelData;
            }

            rvec.root_Fire_NotifyEvent(EUIMNotifyCode.FloatingRVECActiveIndication, rvec, null);
        }

        public HUDWindow HUDUI
        {
            get { return _Window; }
        }

        public void CreateHUDWindow()
        {
            if (_Window == null)
            {
                // The window is created only once. Later calls keep it until Clear sets it back to
                // null.
                _Window = new HUDWindow();
                _Window.Loaded += _Window_Loaded;
            }
        }

        public bool IsCreated()
        {
            return _Window != null;
        }

        void _Window_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateHUDWindowPosition();
        }

        public void ShowHUDWindow(bool bShow)
        {
            if (_Window == null)
            {
                return;
            }
            if (bShow)
            {
                _Window.UpdateOwner(ModuleInterface.HWND_MainFrame);
                // Without an attached rvec there is nothing to position, so the show waits in
                // ShowHUDPending until OnItemActiveStateChanged attaches one.
                if (HUDUI.Data is UIMRvec)
                {
                    // Point out that the current HUD window is a rvec floating window.
                    if (_Window.IsLoaded)
                    {
                        // Try to update it now
                        UpdateHUDWindowPosition();
                    }
                    _Window.Show();
                    ShowHUDPending = false;
                }
                else
                {
                    // Try to show it when we have a rvec instance to update.
                    ShowHUDPending = true;
                }
                // For Residual rvec.
                _OnActiveIndication(true);
            }
            else
            {
                // Hiding also drops any show request still waiting.
                _Window.Hide();
                ShowHUDPending = false;
            }
        }

        public void DisableHUDWindow(bool bDisable)
        {
            if (_Window != null)
            {
                WIN32Helper.DisableWindow(_Window.Handle, bDisable);
            }
        }

        public void UpdateHUDWindowPosition()
        {
            UIMRvec item = HUDUI.Data as UIMRvec;
            if (null != item)
                item.root_Fire_NotifyEvent(EUIMNotifyCode.GetHUDPosition, null, null);
        }

        /// <summary>
        /// Centres the window on the given point. For top 300, left 500 and a size of 200 by 40,
        /// Top becomes 280 and Left becomes 400.
        /// </summary>
        public void SetHUDPosition(double top, double left)
        {
            var size = HUDUI.EditorGetSize();
            HUDUI.Top = top - (size.Height / 2);
            HUDUI.Left = left - (size.Width / 2);
        }

        public void EditorSetFontSizeScale(string fontFamily, double fontSize, double fontSizeScale)
        {
            HUDUI.EditorSetFontSizeScale(fontFamily, fontSize, fontSizeScale);
        }

        public void EditorSetTextColor(uint rgbaText, uint rgbaSelectionBackground)
        {
            HUDUI.EditorSetTextColor(rgbaText, rgbaSelectionBackground);
        }

        /// <summary>
        /// Set when a show was asked for with no rvec attached; cleared by a real show or by a
        /// hide.
        /// </summary>
        private bool ShowHUDPending { get; set; }

        public void SetFocusToHUD(bool bSelectAll)
        {
            // Does nothing while KeyboardFocusBlocker is active. Otherwise an active attached rvec
            // gets a SetFocus model event for the HUD, carrying the select-all flag.
            if (KeyboardFocusBlocker.IsActive)
            {
                return;
            }
            if (HUDUI.Data is UIMRvec data && data.IsActive)
            {
                data.fire_ModelEvent(new HUDFocusSelectionEventArgs(EModelEventType.SetFocus, EUIType.HUD, bSelectAll));
            }
        }
    }
}
